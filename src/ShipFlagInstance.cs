/*
 * Puts a flag texture on every listed renderer's material and shows or hides those renderers'
 * objects, skipping null entries, and remembers the last texture for GetFlagTexture.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipFlagInstance : MonoBehaviour 
{
	// Objects
	public List<MeshRenderer> _flagRenders;
	private Texture mFlagTexture;

	public void SetFlagTexture (Texture texture)
	{
		foreach(MeshRenderer meshRenderer in _flagRenders)
		{
			if (meshRenderer == null)
			{
				continue;
			}

			meshRenderer.material.mainTexture = texture;
		}

		mFlagTexture = texture;
	}

	public void SetVisibility(bool state)
	{
		foreach(MeshRenderer meshRenderer in _flagRenders)
		{
			if (meshRenderer == null)
			{
				continue;
			}

			meshRenderer.gameObject.SetActive (state);
		}
	}

	public Texture GetFlagTexture ()
	{
		return mFlagTexture;
	}
}
