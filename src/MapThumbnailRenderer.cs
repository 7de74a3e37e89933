/*
 * Instantiates every map in sunny weather, one after another, and renders each through the
 * assigned camera. It saves the part of the output texture that covers the map as a PNG named
 * after the map instance, then destroys that instance before the next map is spawned. The camera
 * has to frame the whole square map, or an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MapThumbnailRenderer : MonoBehaviour
{
	[SerializeField]
	private RenderTexture mOutputTexture;

	[SerializeField]
	private Camera mRenderCamera;

	private void Start()
	{
		List<Map> allMaps = MapMethods.GetAllMaps();
		foreach (Map current in allMaps)
		{
			MapsManager.Instance.InstantiateMap(current, Weather.Sunny);
			this.Render(MapsManager.Instance.GetCurrentMapInstance());
		}
	}

	private void Render(MapInstance map)
	{
		// Half the map size: the corners (-d,0,d) and (d,0,-d) are taken as the map's square
		// extent around the origin, so size 200 gives ±100.
		float d = (float)map.GetMapData().GetSize() * 0.5f;
		Vector3 topLeftViewport = this.mRenderCamera.WorldToViewportPoint(new Vector3(-d, 0f, d));
		Vector3 bottomRightViewport = this.mRenderCamera.WorldToViewportPoint(new Vector3(d, 0f, -d));
		if (topLeftViewport.z <= 0f || bottomRightViewport.z <= 0f || !MyMath.IsInUnitRectangle(topLeftViewport) || !MyMath.IsInUnitRectangle(bottomRightViewport))
		{
			CSLog.ThrowException("Camera can't capture whole map");
		}
		this.mRenderCamera.Render();
		// ReadPixels counts y from the bottom, so the rectangle starts at the lower-right corner's
		// y. With a 1024 texture and viewport corners (0.1,0.9) and (0.9,0.1), it is (102.4,
		// 102.4, 819.2, 819.2), and the texture size truncates to 819.
		Rect rect = new Rect(topLeftViewport.x * (float)this.mOutputTexture.width, bottomRightViewport.y * (float)this.mOutputTexture.height, (bottomRightViewport.x - topLeftViewport.x) * (float)this.mOutputTexture.width, (topLeftViewport.y - bottomRightViewport.y) * (float)this.mOutputTexture.height);
		RenderTexture.active = this.mOutputTexture;
		Texture2D thumbnail = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
		thumbnail.ReadPixels(rect, 0, 0);
		RenderTexture.active = null;
		File.WriteAllBytes("C:\\BOW_Output\\Maps\\mapThumbnail_" + map.name + ".png", thumbnail.EncodeToPNG());
		UnityEngine.Object.DestroyImmediate(map.gameObject);
	}
}
