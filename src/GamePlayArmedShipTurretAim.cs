/*
 * Slides a UI marker horizontally to show how far a followed turret is from its target and colours
 * it by readiness: blinking then steady when the turret can fire, otherwise a normal or
 * hit-extremes colour. SetTurretToFollow must be called before ManualUpdate, which the owner calls
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayArmedShipTurretAim : MonoBehaviour {
    [SerializeField]
    private RectTransform mTransform = null;
    [SerializeField]
    private Image mFillImage = null;
    [SerializeField]
    private Color mAimedColor;
    [SerializeField]
    private Color mAimedFlashColor;
    [SerializeField]
    private Color mNormalColor;
    [SerializeField]
    private Color mHitExtremesColor;

    private TurretInstance mTurretToFollow = null;
    private bool mCanShot = false;
    private float mTimeElapsedSinceCanShot = 0f;

    static private string[] sDegreesString = null;

    /// <summary>
    /// Builds "0°" to "360°" once, one entry per whole degree, indexed by the degree.
    /// </summary>
    static GamePlayArmedShipTurretAim() {
        sDegreesString = new string[361];
        for(int i = 0; i <= 360; i++) {
            sDegreesString[i] = i + "°";
        }
    }

    public void ManualUpdate(float aimingWindowWidth) {
        float angle = mTurretToFollow.GetAngleOffsetFromTarget();
        // Offsets of 180 degrees or more reach the window edge; 90 degrees in a 400-wide window
        // gives x = -100, left of centre.
        float x = (aimingWindowWidth / 2f) * Mathf.Clamp( - angle / 180f, -1, 1);
        mTransform.anchoredPosition = new Vector2(x, mTransform.anchoredPosition.y);

        bool canShot = mTurretToFollow.CanShotNow();
        // The timer restarts on every change of fire readiness, so the blink replays each time the
        // turret becomes ready.
        if(mCanShot != canShot) {
            mTimeElapsedSinceCanShot = 0f;
            mCanShot = canShot;
        } else {
            mTimeElapsedSinceCanShot += Time.deltaTime;
        }

        if(mCanShot) {
            float flashProgression = (mTimeElapsedSinceCanShot / 0.2f);
            if(flashProgression >= 1.0f) {
                if(mFillImage.color != mAimedColor) {
                    mFillImage.color = mAimedColor;
                }
            } else {
                // For the first 0.2 seconds the eased progress times 3 is rounded; even results
                // show the flash colour and odd ones the aimed colour, producing blinks.
                Color c = Mathf.RoundToInt(Easing.Quadratic.In(flashProgression) * 3f) % 2 == 0
                    ? mAimedFlashColor : mAimedColor;
                if(mFillImage.color != c) {
                    mFillImage.color = c;
                }
            }
        } else {
            Color c = mTurretToFollow.DidHitExtremes() ? mHitExtremesColor : mNormalColor;
            if(mFillImage.color != c) {
                mFillImage.color = c;
            }
        }
    }

    public void SetTurretToFollow(TurretInstance turret) {
        mTurretToFollow = turret;
    }

    public bool IsAimed() {
        return mCanShot;
    }
}
