/*
 * Places and fades a ship's wake pieces: the head, the tail deformed by ShipTrailDeform, a moving
 * waterline and a static waterline, all found by child name in Awake. In the gameplay scene,
 * Update picks a detail level from camera distance scaled by FOV/60 and enables renderers to
 * match. Elsewhere only the static waterline shows. Each enabled piece is snapped to the water
 * plane at a fixed height and turned to the ship's yaw. Its material alpha follows the speed ratio
 * times a death fade, and the object is destroyed 3 s after death.
 */
using UnityEngine;

public class ShipWake : MonoBehaviour 
{
	private Transform mHead;
	private MeshRenderer mHeadMeshRenderer;
	private Material mHeadMaterial;
	private Vector3 mHeadOffset;

	private Transform mTail;
	private MeshRenderer mTailMeshRenderer;
	private Material mTailMaterial;
	private Vector3 mTailOffset;

	private Transform mWaterLine;
	private MeshRenderer mWaterLineMeshRenderer;
	private Material mWaterLineMaterial;

	private Transform mStaticWaterLine;
	private MeshRenderer mStaticWaterLineMeshRenderer;
	private Material mStaticWaterLineMaterial;

	private ShipTrailDeform mShipTailDeform;
	private float mWaterLineUVOffset;
	private Vector3 mLastPosition;
	private int mCurrentLODLevel;
	private float mShipSpeedRatio;
	private float mShipLateralSpeed;
	private bool mIsDead;
	private float mTimeElapsedSinceDead;

	private void Awake ()
	{
		Transform trans = transform;

		// Transform.Find returns null for a missing child, so these names must exist or the
		// GetComponent calls below fail.
		mHead = trans.Find("WakeHead");
		mTail = trans.Find ("WakeTail");
		mWaterLine = trans.Find ("WaterLine");
		mStaticWaterLine = trans.Find ("StaticWaterLine");

		mHeadMeshRenderer = mHead.GetComponent<MeshRenderer>();
		mTailMeshRenderer = mTail.GetComponent<MeshRenderer>();
		mWaterLineMeshRenderer = mWaterLine.GetComponent<MeshRenderer>();
		mStaticWaterLineMeshRenderer = mStaticWaterLine.GetComponent<MeshRenderer>();

		// Reading .material gives per-renderer instances, so the SetFloat calls below don't change
		// shared assets.
		mHeadMaterial = mHeadMeshRenderer.material;
		mTailMaterial = mTailMeshRenderer.material;
		mWaterLineMaterial = mWaterLineMeshRenderer.material;
		mStaticWaterLineMaterial = mStaticWaterLineMeshRenderer.material;

		// The authored local offsets are kept because the pieces are later placed in world space
		// from them.
		mHeadOffset = mHead.localPosition;
		mTailOffset = mTail.localPosition;
		mShipTailDeform = mTail.GetComponent<ShipTrailDeform> ();
	}

	private void Update ()
	{
		// The timer runs only after death, so the multiplier stays 1 until then; 1.5 s after death
		// it is 0.5, and at 3 s the object is destroyed.
		float destoryAlphaRatio = (mTimeElapsedSinceDead / 3.0f);

		if (destoryAlphaRatio >= 1)
		{
			Destroy(gameObject);
			return;
		}

		destoryAlphaRatio = 1.0f - destoryAlphaRatio;

		if (MySceneManager.ActiveScene() == Scenes.GAME_PLAY_SCENE)
		{
			float dist = Vector3.Distance(GamePlayGlobalData.Instance.GetWorldCameraPos(), transform.position);

			// Dividing by 60 lets zooming keep detail: 1000 units at FOV 30 counts as 500, which
			// is level 0.
			dist *= GamePlayGlobalData.Instance.GetWorldCameraFOV() / 60.0f;

			// LOD/Optimization
			int lodLevel = 0;

			if (dist > 2500.0f)
			{
				lodLevel = 3;
			}
			else if (dist > 900.0f)
			{
				lodLevel = 2;
			}
			else if (dist > 600.0f)
			{
				lodLevel = 1;
			}

			// Renderer flags change only when the level changes and otherwise keep their last
			// setting.
			if (mCurrentLODLevel != lodLevel)
			{
				mCurrentLODLevel = lodLevel;

				switch (lodLevel)
				{
					case 0:
						{
							mHeadMeshRenderer.enabled = true;
							mTailMeshRenderer.enabled = true;
							mWaterLineMeshRenderer.enabled = true;
						}	break;
					case 1:
						{
							mHeadMeshRenderer.enabled = true;
							mTailMeshRenderer.enabled = true;
							mWaterLineMeshRenderer.enabled = false;
						}	break;
					case 2:
						{
							mHeadMeshRenderer.enabled = false;
							mTailMeshRenderer.enabled = true;
							mWaterLineMeshRenderer.enabled = false;
						}	break;
					case 3:
						{
							mHeadMeshRenderer.enabled = false;
							mTailMeshRenderer.enabled = false;
							mWaterLineMeshRenderer.enabled = false;
						}	break;
				}
			}

			mStaticWaterLineMeshRenderer.enabled = false;
		}
		else
		{
			mHeadMeshRenderer.enabled = false;
			mTailMeshRenderer.enabled = false;
			mWaterLineMeshRenderer.enabled = false;

			mStaticWaterLineMeshRenderer.enabled = true;
		}


		Transform myTransform = transform;
		Vector3 angles = new Vector3(0, myTransform.eulerAngles.y, 0);

		// The previous position seen from the current transform gives the forward move: 2 units
		// ahead leaves it at local z -2, adding 2 to the waterline scroll.
		mWaterLineUVOffset -= myTransform.InverseTransformPoint(mLastPosition).z;
		mLastPosition = myTransform.position;

		if (mHeadMeshRenderer.enabled)
		{
			Vector3 newPos = myTransform.TransformPoint(new Vector3(mHeadOffset.x, 0, mHeadOffset.z));

			newPos.y = 0;

			mHead.position = newPos;
			mHead.eulerAngles = angles;
			mHeadMaterial.SetFloat("_AlphaY", 1.5f);                    
			mHeadMaterial.SetFloat("_UVScale", 0.03f);
			// The head reaches full alpha at speed ratio 1.
			mHeadMaterial.SetFloat("_Alpha", Mathf.Clamp01(mShipSpeedRatio) * destoryAlphaRatio);
		}

		if (mTailMeshRenderer.enabled)
		{
			Vector3 newPos = myTransform.TransformPoint(new Vector3(mTailOffset.x, 0, mTailOffset.z));

			newPos.y = 0;

			mTail.position = newPos;
			mTail.eulerAngles = angles;
			mTailMaterial.SetFloat("_AlphaY", 1.5f);
			mTailMaterial.SetFloat("_UVScale", 0.015f);
			// The tail reaches full strength at half speed and is capped at 0.7: ratio 0.3 gives
			// 0.6×0.7 = 0.42.
			mTailMaterial.SetFloat("_Alpha", Mathf.Clamp01(mShipSpeedRatio * 2.0f) * 0.7f * destoryAlphaRatio);
		}

		if (mWaterLineMeshRenderer.enabled)
		{
			Vector3 newPos = myTransform.TransformPoint(new Vector3(0, 0, 0));

			newPos.y = 0.2f;

			mWaterLine.position = newPos;
			mWaterLine.eulerAngles = angles;
			mWaterLineMaterial.SetFloat("_DistanceTraveled", mWaterLineUVOffset);
			mWaterLineMaterial.SetFloat("_Alpha", Mathf.Clamp01(mShipSpeedRatio) * destoryAlphaRatio);
			// Lateral speed favours one side: 0.02 gives right 1.0 and left 0.6, and the 0.1 floor
			// keeps both sides faintly visible.
			mWaterLineMaterial.SetFloat("_RightAlpha", Mathf.Clamp01(Mathf.Clamp01(1.0f + mShipLateralSpeed * 25.0f) + 0.1f));
			mWaterLineMaterial.SetFloat("_LeftAlpha", Mathf.Clamp01(Mathf.Clamp01(1.0f - mShipLateralSpeed * 25.0f) + 0.1f));
		}

		if (mStaticWaterLineMeshRenderer.enabled)
		{
			Vector3 newPos = myTransform.TransformPoint(new Vector3(0, 0, 0));

			newPos.y = 0.1f;

			mStaticWaterLine.position = newPos;
			mStaticWaterLine.eulerAngles = angles;
			mStaticWaterLineMaterial.SetFloat("_DistanceTraveled", 0);
			mStaticWaterLineMaterial.SetFloat("_Alpha", 1);
			mStaticWaterLineMaterial.SetFloat("_RightAlpha", 1);
			mStaticWaterLineMaterial.SetFloat("_LeftAlpha", 1);
		}

		if (mIsDead)
		{
			mTimeElapsedSinceDead += Time.deltaTime;
		}
	}

	public void OnShipDie ()
	{
		mIsDead = true;
	}

	public void SetShipSpeedRatio(float value)
	{
		mShipSpeedRatio = value;
		// Passes the ratio on so the tail's wake length follows speed.
		mShipTailDeform.SetShipSpeedRatio (mShipSpeedRatio);
	}

	public void SetShipLateralSpeed (float value)
	{
		// Multiplies by 1/60, e.g. 1.2 becomes 0.02, which the waterline alphas scale by 25.
		mShipLateralSpeed = value * 0.016666668f;
    }

	public void UpdatePosition ()
	{
		// Runs the whole Update on demand, so a caller can reposition the wake at once; after
		// death this also advances the fade timer again for that frame.
		Update ();
	}
}
