/*
 * When the ship dies, swaps this piece's renderer to the destroyed material and fades that
 * material's _DetailGlobalAlpha from 0 to 1 over 0.3 s in Update.
 */
using UnityEngine;

public class ShipAdditionalPiece : MonoBehaviour 
{
	[SerializeField]
	private Material mDestroyedMaterial;

	private MeshRenderer mRenderer;
	private bool mIsDead;
	private float mTimeElapsedSinceDead;
	private bool mDestroyedMaterialFadeInDone;

	private void Awake ()
	{
		mRenderer = GetComponent<MeshRenderer>();
	}

	private void Update ()
	{
		if (!mDestroyedMaterialFadeInDone && mIsDead)
		{
			// The first frame after death uses 0, because elapsed time is added only after the
			// value is set.
			float ratio = mTimeElapsedSinceDead / 0.3f;

			if (ratio >= 1)
			{
				mDestroyedMaterialFadeInDone = true;
				ratio = 1;
			}

			mDestroyedMaterial.SetFloat("_DetailGlobalAlpha", ratio);

			mTimeElapsedSinceDead += Time.deltaTime;
		}
	}

	public void SetActive (bool active)
	{
		if (mRenderer.enabled != active)
		{
			mRenderer.enabled = active;
		}
	}

	public void OnShipDie ()
	{
		mIsDead = true;

		mRenderer.material = mDestroyedMaterial;

		// Reading the material back gives this renderer's own instance, so the fade changes only
		// this piece and not the serialized asset.
		mDestroyedMaterial = mRenderer.material;
	}

	public MeshRenderer GetMeshRenderer ()
	{
		return mRenderer;
	}
}
