/*
 * Fades out and disables the in-battle HUD controls when the player's ship dies or the battle
 * ends. Awake publishes the controller as a static instance and registers it with
 * GamePlayInBattleUIsBridge. OnShipDie and OnBattleFinished only switch the state, record the time
 * and turn off input. Update then runs the matching fade every frame, measuring progress from that
 * recorded time. In the None state Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayInBattleUIController : MonoBehaviour
{
    #region Instance

    /// <summary>
    /// Set in Awake, so it holds whichever controller awoke last.
    /// </summary>
    private static GamePlayInBattleUIController sInstance;

    public static GamePlayInBattleUIController Instance
    {
        get
        {
            return sInstance;
        }
    }

    #endregion

    #region Enums

    /// <summary>
    /// Chooses which fade Update runs. None is the default value, so no fade runs until one of the
    /// public methods is called.
    /// </summary>
    enum State
    {
        None,

        ShipDied,

        BattleFinished,
    }

    #endregion

    #region Serialized Fields

    [SerializeField]
    CanvasGroup mAiming;

    [SerializeField]
    CanvasGroup mArmedShipWeaponsController;

    [SerializeField]
    CanvasGroup mAircraftCarrierShipWeaponsController;

    [SerializeField]
    CanvasGroup mSwipeController;

    [SerializeField]
    CanvasGroup mItemsController;

    [SerializeField]
    CanvasGroup mShellsChangerController;

    [SerializeField]
    CanvasGroup mTorpedoSpreadChangerController;

    #endregion

    #region Members

    /// <summary>
    /// The CanvasGroup on this same GameObject. After the battle ends it is faded as a whole rather
    /// than group by group.
    /// </summary>
    private CanvasGroup mCanvasGroup;

    /// <summary>
    /// Time.time at the last OnShipDie or OnBattleFinished call. Both fades compute their progress
    /// from it.
    /// </summary>
    private float mLastStateChangeTime;

    private State mState;

    #endregion

    #region MonoBehaviour callbacks

    private void Awake()
    {
        sInstance = this;

        mCanvasGroup = GetComponent<CanvasGroup>();

        // The static instance and the canvas group are both assigned before the bridge receives
        // this controller.
        GamePlayInBattleUIsBridge.Instance.Register(this);
    }

    private void Update()
    {
        if(mState == State.ShipDied)
        {
            // Progress over a 0.3 s fade, for example 0.15 s after death gives t = 0.5. The value
            // is not clamped, so once 0.3 s have passed it is 1 or more and the branch below runs.
            float t = (Time.time - mLastStateChangeTime) / 0.3f;

            // After the fade completes, every assigned group is deactivated. Because the state
            // stays ShipDied, this branch repeats on every later frame. The null checks let a
            // scene leave any of the seven groups unassigned.
            if(t >= 1.0f)
            {
                if(mAiming)
                {
                    mAiming.gameObject.SetActive(false);
                }

                if (mArmedShipWeaponsController)
                {
                    mArmedShipWeaponsController.gameObject.SetActive(false);
                }

                if (mAircraftCarrierShipWeaponsController)
                {
                    mAircraftCarrierShipWeaponsController.gameObject.SetActive(false);
                }

                if (mSwipeController)
                {
                    mSwipeController.gameObject.SetActive(false);
                }

                if (mItemsController)
                {
                    mItemsController.gameObject.SetActive(false);
                }

                if(mShellsChangerController)
                {
                    mShellsChangerController.gameObject.SetActive(false);
                }

                if(mTorpedoSpreadChangerController)
                {
                    mTorpedoSpreadChangerController.gameObject.SetActive(false);
                }
            }
            else
            {
                // Alpha falls from 1 toward 0 as t grows, following the cubic in-out curve.
                float rate = 1.0f - Easing.Cubic.InOut(t);

                if (mAiming)
                {
                    mAiming.alpha = rate;
                }

                if(mArmedShipWeaponsController)
                {
                    mArmedShipWeaponsController.alpha = rate;
                }

                if(mAircraftCarrierShipWeaponsController)
                {
                    mAircraftCarrierShipWeaponsController.alpha = rate;
                }

                if(mSwipeController)
                {
                    mSwipeController.alpha = rate;
                }

                if(mItemsController)
                {
                    mItemsController.alpha = rate;
                }

                if(mShellsChangerController)
                {
                    mShellsChangerController.alpha = rate;
                }

                if(mTorpedoSpreadChangerController)
                {
                    mTorpedoSpreadChangerController.alpha = rate;
                }
            }
        }
        else if (mState == State.BattleFinished)
        {
            const float cFadeDelay = 1.0f;

            const float cFadeDuration = 0.5f;

            // The 1 s delay is subtracted first and the result is divided by 0.5 s. Clamp01 holds
            // t at 0 during the delay. For example, 1.25 s after the call t = 0.5, and at 1.5 s t
            // reaches 1.
            float t = Mathf.Clamp01((Time.time - mLastStateChangeTime - cFadeDelay) / cFadeDuration);

            if (t >= 1.0f)
            {
                // Deactivating this GameObject also stops Update, so the fade never runs again.
                gameObject.SetActive(false);
            }
            else
            {
                mCanvasGroup.alpha = 1.0f - Easing.Quadratic.InOut(t);
            }
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Input is cut off immediately, while the visual fade happens later in Update. Calling this
    /// again restarts the fade timing.
    /// </summary>
    public void OnShipDie()
    {
        mState = State.ShipDied;

        mLastStateChangeTime = Time.time;

        if(mAiming)
        {
            mAiming.interactable = false;
        }

        if (mArmedShipWeaponsController)
        {
            mArmedShipWeaponsController.interactable = false;
        }

        if (mAircraftCarrierShipWeaponsController)
        {
            mAircraftCarrierShipWeaponsController.interactable = false;
        }

        if (mSwipeController)
        {
            mSwipeController.interactable = false;
        }

        if (mItemsController)
        {
            mItemsController.interactable = false;
        }

        if(mShellsChangerController)
        {
            mShellsChangerController.interactable = false;
        }

        if(mTorpedoSpreadChangerController)
        {
            mTorpedoSpreadChangerController.interactable = false;
        }
    }

    /// <summary>
    /// Only the root group is made non-interactable here. In Unity that also blocks input to child
    /// groups unless they ignore parent groups.
    /// </summary>
    public void OnBattleFinished()
    {
        mState = State.BattleFinished;

        mLastStateChangeTime = Time.time;

        mCanvasGroup.interactable = false;
    }

    #endregion
}
