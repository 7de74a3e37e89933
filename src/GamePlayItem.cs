/*
 * Drives one consumable item button during battle. OnTriggered validates the request, spends one
 * item and gets a manager from GamePlayItemsManager that reports the effect's timing. While
 * ACTING, Update shows a progress fill and countdown from that manager until it reports no time
 * left, then returns to IDLE. UpdateState switches the visuals between the two states.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayItem : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Alpha for the enabled content when no items are left or while an item is acting.
    /// </summary>
    static float cDisabledAlpha = 0.3f;

    #endregion

    #region Enums

    enum State
    {
        IDLE,

        ACTING,
    }

    #endregion

    #region Serialized Fields

    [SerializeField]
    ItemType mItemType;

    [SerializeField]
    Text mCountText;

    [SerializeField]
    CanvasGroup mEnabledContent;

    [SerializeField]
    CanvasGroup mDisaledContent;

    [SerializeField]
    Image mProgressImage;

    [SerializeField]
    Text mTimerText;

    [SerializeField]
    AudioClip mDenySound;

    [SerializeField]
    AudioClip mActivateSound;

    [SerializeField]
    AudioClip mDeactivateSound;

    #endregion

    #region Private Members

    private GamePlayItemManager mItemManager;

    private float mTimeElapsed;

    private State mState;

    /// <summary>
    /// Remaining time at the last timer text refresh, used to limit how often the text is rebuilt.
    /// </summary>
    private float mLastTime;

    #endregion

    #region Monobehaviour callbacks

    private void Start()
    {
        UpdateState();
    }

    private void Update()
    {
        if (mState == State.ACTING)
        {
            mTimeElapsed += Time.deltaTime;

            float remaningTime = mItemManager.TimeRemained();

            // A remaining time of zero or less ends the effect. UpdateState then shows the new
            // item count.
            if (remaningTime <= 0)
            {
                mState = State.IDLE;

                Sound2DManager.Instance.PlaySFX(mDeactivateSound);

                UpdateState();
            }
            else
            {
                float timeToAct = mItemManager.TimeToAct();

                // Fill is the remaining fraction, for example 15 s left of 30 s gives 0.5.
                mProgressImage.fillAmount = remaningTime / timeToAct;

                // At a minute or more the text shows m:ss, for example 75.4 s becomes "1:15". It
                // refreshes only after the time moves by more than 1 s from the last shown value.
                if (remaningTime >= 60.0f)
                {
                    if (Mathf.Abs(remaningTime - mLastTime) > 1.0f)
                    {
                        mLastTime = remaningTime;

                        mTimerText.text = string.Format("{0}:{1:00}", (int)(remaningTime / 60.0f), (int)(remaningTime % 60.0f));
                    }
                }
                else if (remaningTime >= 10.0f)
                {
                    // Between 10 and 60 s the text shows whole seconds from the shared string
                    // pool, again refreshed once per second.
                    if (Mathf.Abs(remaningTime - mLastTime) > 1.0f)
                    {
                        mLastTime = remaningTime;

                        mTimerText.text = GamePlayStringsPool.Instance.GetWholeSecond((int)remaningTime);
                    }
                }
                else
                {
                    // Below 10 s the text refreshes every 0.1 s and passes milliseconds, for
                    // example 3.25 s becomes 3250.
                    if (Mathf.Abs(remaningTime - mLastTime) > 0.1f)
                    {
                        mLastTime = remaningTime;

                        mTimerText.text = GamePlayStringsPool.Instance.GetTimer((int)(remaningTime * 1000));
                    }
                }
            }
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Checks run in this order: already acting, no player ship, no items left (which plays the
    /// deny sound), then a pointless use, which returns silently.
    /// </summary>
    public void OnTriggered()
    {
        if (mState != State.IDLE)
        {
            return;
        }

        Ship ship = GamePlayShipsManager.Instance.GetPlayerShip();

        if (ship == null)
        {
            return;
        }

        if (GameData.Instance.GetItems().ItemsCount(mItemType) <= 0)
        {
            Sound2DManager.Instance.PlaySFX(mDenySound);

            return;
        }

        // An extinguisher needs an active fire. A repair needs flooding or missing HP. Other item
        // types skip this check.
        if(mItemType == ItemType.Extinguisher)
        {
            if(ship.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Fire) == false)
            {
                return;
            }
        }
        else if (mItemType == ItemType.ShipRepair)
        {
            if(ship.GetInfluenceManger().HasActiveInfluence(ShipInfluenceType.Flooding) == false && ship.GetCurrentHP() >= ship.GetTotalHP())
            {
                return;
            }
        }

        if(mItemType == ItemType.ShipRepair)
        {
            GamePlayVoiceManager.Instance.OnBoosterRepair();
        }
        else if(mItemType == ItemType.SpeedIncrease)
        {
            GamePlayVoiceManager.Instance.OnBoosterSpeed();
        }

        mState = State.ACTING;

        mTimeElapsed = 0.0f;

        // The item is spent before the manager is requested, so UpdateState sees the reduced count
        // once the effect ends.
        GameData.Instance.GetItems().SpendItems(mItemType, 1);

        // The returned manager is kept so Update can read the remaining and total time.
        mItemManager = GamePlayItemsManager.Instance.OnItemActivated(ship, mItemType);

        Sound2DManager.Instance.PlaySFX(mActivateSound);

        UpdateState();
    }

    #endregion

    #region Private Methods

    private void UpdateState()
    {
        if (mState == State.IDLE)
        {
            int itemsCount = GameData.Instance.GetItems().ItemsCount(mItemType);

            mCountText.text = itemsCount.ToString();

            // With no items left, the button is dimmed but stays interactable, so a tap reaches
            // OnTriggered and plays the deny sound.
            mEnabledContent.alpha = ((itemsCount == 0) ? cDisabledAlpha : 1.0f);

            mEnabledContent.interactable = true;

            mDisaledContent.alpha = 0.0f;
        }
        else if (mState == State.ACTING)
        {
            mEnabledContent.alpha = cDisabledAlpha;

            mEnabledContent.interactable = false;

            mCountText.text = string.Empty;

            mDisaledContent.alpha = 1.0f;

            mProgressImage.fillAmount = 1.0f;

            mTimerText.text = string.Empty;
        }
        else
        {
            // Only reachable with a state value outside the two enum members.
            CSLog.ThrowException("Unknown state:" + mState);
        }
    }

    #endregion
}
