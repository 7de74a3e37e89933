/*
 * When started, loads numbered torpedo, warplane and turret prefabs from Resources, skipping
 * numbers with no asset. Each one is rendered through mRenderCamera into mOutputTexture. Render
 * places the instance at this object's origin, reads the texture back and writes a PNG named after
 * the instance to a fixed output folder. It then destroys the instance, so the next one renders
 * alone.
 */
using UnityEngine;
using System.IO;

public class WeponThumbnailRenderer : MonoBehaviour
{
	[SerializeField]
	private RenderTexture mOutputTexture;
	[SerializeField]
	private Camera mRenderCamera;

	private void Start()
	{
		for(int i = 1; i <= 9; ++i)
		{
			CSLog.Log("Render torpedo " + i);

			TorpedoInstance torpedoInstance = Resources.Load<TorpedoInstance>("torpedo" + i);

			if(torpedoInstance == null)
			{
				continue;
			}

			torpedoInstance = Instantiate(torpedoInstance);
			torpedoInstance.name = "Torpedo" + i;

			Render(torpedoInstance);
		}

		for(int i = 1; i <= 14; ++i)
		{
			CSLog.Log("Render warplane " + i);

			WarplaneInstance warplaneInstance = Resources.Load<WarplaneInstance>("warplane" + i);

			if(warplaneInstance == null)
			{
				continue;
			}

			warplaneInstance = Instantiate(warplaneInstance);
			warplaneInstance.name = "Warplane" + i;
			// Warplanes have their shadow switched off before rendering.
			warplaneInstance.SetShadowEnabled(false);

			Render(warplaneInstance);
		}

		for(int i = 1; i <= 131; ++i)
		{
			CSLog.Log("Render turret " + i);

			TurretInstance turretInstance = Resources.Load<TurretInstance>("turret" + i);

			if(turretInstance == null)
			{
				continue;
			}

			turretInstance = Instantiate(turretInstance);
			turretInstance.name = "Turret" + i;

			Render(turretInstance);
		}
	}

	private void Render(WeaponInstance instance)
	{
		instance.transform.SetParent(transform, false);
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		instance.transform.localScale = Vector3.one;

		// Keeps the camera's direction but sets its distance from its parent's origin to 50 units;
		// a zero position stays zero after normalizing.
		mRenderCamera.transform.localPosition = mRenderCamera.transform.localPosition.normalized * 50f;

		mRenderCamera.Render();

		// ReadPixels copies from the active RenderTexture, so the output texture is made active
		// before the read and cleared afterwards.
		RenderTexture.active = mOutputTexture;

		Texture2D tex = new Texture2D(mOutputTexture.width, mOutputTexture.height, TextureFormat.ARGB32, false);
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
		RenderTexture.active = null;

		System.IO.File.WriteAllBytes(("C:\\BOW_Output\\Weapons\\weaponThumbnail_" + instance.name + ".png"), tex.EncodeToPNG());
		DestroyImmediate(instance.gameObject);
	}
}
