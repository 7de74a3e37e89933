/*
 * Shows one main gun turret's reload progress as an image fill and a colour state.
 * SetTurretToTrack must be called before the first Update, because Update reads the turret without
 * checking it. Once the player ship is dead, the fill is set to empty and updates stop for good.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShipWeaponReloadIndicator : MonoBehaviour {

    [SerializeField]
    private Image mProgressImage;

    [SerializeField]
    private Color mLoadingColor;

    [SerializeField]
    private Color mNotAimedColor;

    [SerializeField]
    private Color mHitExtremesColor;

    [SerializeField]
    private Color mLoadedFlashingColor;

    [SerializeField]
    private Color mLoadedColor;
    
    private TurretInstance mTurretToTrack;
    private bool mStopUpdating;
    private bool mNeedFlashing;
    private float mFlashTimeElapsed;

	void Update ()
    {
        if (mStopUpdating)
        {
            return;
        }

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (playerShip.GetState() == ShipState.Dead)
        {
            mStopUpdating = true;
            mProgressImage.fillAmount = 0f;
            return;
        }
        
        mProgressImage.fillAmount = mTurretToTrack.GetReloadProgress();

        bool isLoaded = mTurretToTrack.CanShotNow();
        // A change either way resets the flash timer, so each time the turret becomes ready to
        // fire, a new flash starts.
        if (mNeedFlashing != isLoaded)
        {
            mNeedFlashing = isLoaded;
            mFlashTimeElapsed = 0f;
        }

        if (mNeedFlashing)
        {
            float flashStep = mFlashTimeElapsed / 0.3f;
            if (flashStep >= 1f)
            {
                mProgressImage.color = mLoadedColor;
            }
            else
            {
                // Over 0.3 seconds, flashStep × 4 rounds to 0 through 4, so even values show the
                // flashing colour and odd values show the loaded colour. For example, 0.1 gives 0
                // (flashing) and 0.2 gives 1 (loaded).
                mProgressImage.color = Mathf.RoundToInt(flashStep * 4) % 2 == 0 ? mLoadedFlashingColor : mLoadedColor;
            }
        }
        else if (!mTurretToTrack.IsReloaded())
        {
            mProgressImage.color = mLoadingColor;
        }
        else
        {
            if (mTurretToTrack.DidHitExtremes())
            {
                mProgressImage.color = mHitExtremesColor;
            }
            else
            {
                mProgressImage.color = mNotAimedColor;
            }
        }

        // The timer counts every frame even when not flashing, but it is reset whenever the loaded
        // state changes.
        mFlashTimeElapsed += Time.deltaTime;
	}

    public void SetTurretToTrack(TurretInstance turret)
    {
        mTurretToTrack = turret;
    }
}
