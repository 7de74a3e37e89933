/*
 * Fades a vignette overlay in while the camera is in binocular zoom and out otherwise. Update
 * smooths the target alpha with SmoothDamp and turns the image off while it is nearly transparent.
 * The object is switched off in Start at the low graphics level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayVignetting : MonoBehaviour
{
	/// <summary>
	/// SmoothDamp smooth time in seconds, not a rate.
	/// </summary>
	private const float CHANGE_ALPHA_SPEED = 0.1f;

	private CanvasGroup mCanvasGroup;
	[SerializeField] private Image mVignettingImage = null;

	private float mCurrentAlpha;
	private float mSmoothAlphaValue;
	private float mSmoothAlphaValueRef = 0f;
	private bool mVisible;

	private GamePlayCameraLook mCameraLook = null;
	
	/// <summary>
	/// Looks up GamePlayCameraLook.Instance lazily on first use and caches it.
	/// </summary>
	private GamePlayCameraLook CameraLook
	{
		get
		{
			if (mCameraLook == null)
			{
				mCameraLook = GamePlayCameraLook.Instance;
			}
			return mCameraLook;
		}
	}

	private void Awake()
	{
		mCanvasGroup = GetComponent<CanvasGroup>();
	}

	private void Start()
	{
		if (GameData.Instance.GetSettings().CurrentGraphicsLevel() == GraphicsLevel.Low)
		{
			gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		CameraZoom xType = CameraLook.GetCurrentZoom();
		if (xType == CameraZoom.BINOCULUS)
		{
			mCurrentAlpha = 1f;
		}
		else
		{
			mCurrentAlpha = 0f;
		}

		// Below 0.05 the image is disabled and the value snapped to 0. This test uses the value
		// from the previous frame, before this frame's damping.
		mVisible = mSmoothAlphaValue > 0.05f;
		if (!mVisible)
		{
			mSmoothAlphaValue = 0f;
		}
		if (mVignettingImage.enabled != mVisible)
		{
			mVignettingImage.enabled = mVisible;
		}
		
		mSmoothAlphaValue = Mathf.SmoothDamp(mSmoothAlphaValue, mCurrentAlpha, ref mSmoothAlphaValueRef, CHANGE_ALPHA_SPEED);
		if (mCanvasGroup.alpha != mSmoothAlphaValue)
		{
			mCanvasGroup.alpha = mSmoothAlphaValue;
		}
	}
}
