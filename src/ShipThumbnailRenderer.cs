/*
 * Spawns one ship per frame from Ships.sShipsName with the default flag and signal. On the next
 * frame it places that ship at this object's origin, renders the camera, writes the whole output
 * texture as a PNG named after the instance and destroys the ship. mShip alternates between a
 * spawned ship and null to drive this two-frame cycle, and mShipIndex records progress through the
 * name list.
 */
using System;
using System.IO;
using UnityEngine;

public class ShipThumbnailRenderer : MonoBehaviour
{
	[SerializeField]
	private RenderTexture mOutputTexture;

	[SerializeField]
	private Camera mRenderCamera;

	private int mShipIndex;

	private Ship mShip;

	private void Update()
	{
		// Unity's object test: true when no ship is held or the held ship was destroyed.
		if (!this.mShip)
		{
			if (this.mShipIndex >= Ships.sShipsName.Length)
			{
				return;
			}
			this.mShip = Ships.Instance.GetMenuInstance(Ships.sShipsName[this.mShipIndex]);
			this.mShip.GetShipCustomization().SetFlag("Default");
			this.mShip.GetShipCustomization().SetSignal("Default");
			// The index advances when the ship spawns; the end of the list is tested only here, so
			// the last ship is still rendered on the following frame.
			this.mShipIndex++;
		}
		else
		{
			this.Render(this.mShip.gameObject);
			UnityEngine.Object.DestroyImmediate(this.mShip.gameObject);
			this.mShip = null;
		}
	}

	private void Render(GameObject instance)
	{
		instance.transform.SetParent(base.transform, false);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		instance.transform.localScale = Vector3.one;
		this.mRenderCamera.Render();
		RenderTexture.active = this.mOutputTexture;
		Texture2D texture2D = new Texture2D(this.mOutputTexture.width, this.mOutputTexture.height, TextureFormat.ARGB32, false);
		texture2D.ReadPixels(new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), 0, 0);
		RenderTexture.active = null;
		File.WriteAllBytes("C:\\BOW_Output\\ShipsThumb\\shipThumbnail_" + instance.name + ".png", texture2D.EncodeToPNG());
	}
}
