/*
 * Draws a small navigator view of the player ship: a ship model and compass rotated to the ship's
 * heading relative to the camera, plus throttle arrows. It fades in only in binocular zoom while
 * the kill indicator is inactive. The faded alpha also tints the ship material, and the navigator
 * camera is enabled only while the view is visible. Without a player ship, the camera is turned
 * off.
 */
using UnityEngine;

public class ShipNavigator : MonoBehaviour {

    [SerializeField]
    private Camera mNavigatorCamera;
    [SerializeField]
    private GameObject mKillIndicator;
    [SerializeField]
    private GameObject mShipObject;
    private Renderer mShipRenderer;
    [SerializeField]
    private Color mShipColor;
    [SerializeField]
    private Color mArrowForwardColor;
    [SerializeField]
    private Color mArrowBackwardColor;
    [SerializeField]
    private UnityEngine.UI.Image[] mShipForwardSpeed;
    [SerializeField]
    private UnityEngine.UI.Image mShipReverseSpeed;
    [SerializeField]
    private GameObject mCompassObject;
    [SerializeField]
    private CanvasGroup mCanvasGroup;
	
    private GamePlayCameraLook mCamera;

    private float mAlphaRef;

    void Start()
    {
        mCamera = GamePlayCameraLook.Instance;
        mShipRenderer = mShipObject.GetComponent<Renderer>();
    }

	void Update () {
        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip) {
            if (mNavigatorCamera.enabled) {
                mNavigatorCamera.enabled = false;
            }
            return;
        }

        Vector2 cameraLook = mCamera.GetCurrentLook();
        // The model turns by the ship's yaw minus the camera's look x. For example, a heading of
        // 90 with a look of 30 gives 60 degrees.
        Quaternion rotation = Quaternion.Euler(0f, playerShip.transform.localRotation.eulerAngles.y - cameraLook.x, 0f);
        mShipObject.transform.rotation = rotation;
        mCompassObject.transform.rotation = rotation * Quaternion.Euler(90f, 1f, 1f);

        CameraZoom cameraZoom = mCamera.GetCurrentZoom();
        // A missing kill indicator always gives alpha 0.
        float targetAlpha = mKillIndicator != null && !mKillIndicator.gameObject.activeSelf && cameraZoom == CameraZoom.BINOCULUS ? 1f : 0f;
        // mAlphaRef holds the SmoothDamp velocity between frames, which gives a smoothing time of
        // about 0.2 seconds.
        mCanvasGroup.alpha = Mathf.SmoothDamp(mCanvasGroup.alpha, targetAlpha, ref mAlphaRef, 0.2f);

        mShipRenderer.material.SetColor("_TintColor", new Color(mShipColor.r, mShipColor.g, mShipColor.b, mCanvasGroup.alpha));
        // Below an alpha of 0.03 the arrows stop updating and the navigator camera is disabled.
        bool isVisible = mCanvasGroup.alpha > 0.03f;
        
        if (isVisible)
        {
            int speedPos = playerShip.GetSpeedPosition();
            bool reverse = speedPos == -1;

            foreach (UnityEngine.UI.Image image in mShipForwardSpeed)
            {
                // All forward arrows are dimmed first, then the first speedPos arrows are lit. For
                // example, speedPos 2 lights indices 0 and 1.
                image.color = mArrowForwardColor / 1.35f;
            }

            if (speedPos > 0)
            {
                for (int i = 0; i < mShipForwardSpeed.Length; i++)
                {
                    UnityEngine.UI.Image image = mShipForwardSpeed[i];
                    image.color = mArrowForwardColor;
                    if (i >= speedPos - 1)
                    {
                        break;
                    }
                }
            }

            // The reverse arrow is full colour only at speed position -1 and is otherwise a third
            // as bright. It is assigned only when the colour differs.
            Color color = reverse ? mArrowBackwardColor : mArrowBackwardColor / 3f;
            if (mShipReverseSpeed.color != color)
            {
                mShipReverseSpeed.color = color;
            }
        }
        
        if (mNavigatorCamera.enabled != isVisible)
        {
            mNavigatorCamera.enabled = isVisible;
        }
	}
}
