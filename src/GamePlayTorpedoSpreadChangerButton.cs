/*
 * Drives one torpedo-spread button, and the description that appears when it is selected, for the
 * spread type set in mSpreadType. Update fades the description after a change made here, and binds
 * to the player ship once one exists. It then watches the torpedo manager's active spread and sets
 * the Animator's isMaximized/wasChanged flags whenever the active spread changes. OnTriggered
 * makes this button's spread active in both GameData and the ship's manager.
 */
using UnityEngine;

public class GamePlayTorpedoSpreadChangerButton : MonoBehaviour
{
    [SerializeField] private TorpedoSpreadType mSpreadType;
    [SerializeField] private CanvasGroup mDescription = null;
    
    private Ship mShip = null;
    private Animator mAnimator = null;
    private TorpedoSpreadType mLastSpreadType;
    /// <summary>
    /// Starts far in the past so the description begins in its hidden phase.
    /// </summary>
    private float mLastChangeTime = -100f;
    
    private void Start()
    {
        mAnimator = GetComponent<Animator>();
        mDescription.alpha = 0f;
    }

    private void Update()
    {
        // Description timeline after a change: it fades in over 0.3 s, holds until 1 s, fades out
        // between 1.0 and 1.5 s, then stays at 0.
        float xSinceChange = Time.time - mLastChangeTime;
        
        if (xSinceChange < 0.3f)
        {
            mDescription.alpha = Easing.Cubic.In(xSinceChange / 0.3f);
        }
        else if (xSinceChange > 1f)
        {
            xSinceChange -= 1f;
            if (xSinceChange < 0.5f)
            {
                mDescription.alpha = 1f - Easing.Cubic.Out(xSinceChange / 0.5f);
            }
            else if (mDescription.alpha != 0)
            {
                mDescription.alpha = 0f;
            }
        }
        
        // Binds to the player ship the first time one exists; before that, nothing else runs.
        if (!mShip)
        {
            Ship xShip = GamePlayShipsManager.Instance.GetPlayerShip();
            if (!xShip)
            {
                return;
            }
            
            mShip = xShip;
            mLastSpreadType = mShip.GetShipTorpedoesManager().ActiveSpreadType();
            if (mLastSpreadType == mSpreadType)
            {
                mAnimator.SetBool("isMaximized", false);
                mAnimator.SetBool("wasChanged", true);
            }
        }

        TorpedoSpreadType xSpread = mShip.GetShipTorpedoesManager().ActiveSpreadType();
        if (xSpread != mLastSpreadType)
        {
            mLastSpreadType = xSpread;

            // The button for the active spread is minimized and the others are maximized.
            if (mLastSpreadType == mSpreadType)
            {
                mAnimator.SetBool("isMaximized", false);
                mAnimator.SetBool("wasChanged", true);
            }
            else
            {
                mAnimator.SetBool("isMaximized", true);
                mAnimator.SetBool("wasChanged", true);
            }
        }
    }

    /// <summary>
    /// Does nothing when no ship is bound or this spread is already active. Otherwise it saves the
    /// choice under the ship's name, applies it, and restarts the description fade.
    /// </summary>
    public void OnTriggered()
    {
        if (!mShip)
        {
            return;
        }
        
        ShipTorpedoesManager xManager = mShip.GetShipTorpedoesManager();
        TorpedoSpreadType xActiveType = xManager.ActiveSpreadType();
        
        if (xActiveType != mSpreadType)
        {
            GameData.Instance.GetTorpedoes().SetActiveSpreadType(mShip.GetName(), mSpreadType);
            xManager.SetActiveSpreadType(mSpreadType);
            mLastChangeTime = Time.time;
        }
    }
}
