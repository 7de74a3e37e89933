using System;

using UnityEngine;
using UnityEngine.UI;

public class PremiumShopOfferTimer : MonoBehaviour
{
    [SerializeField]
    private Text mTime;

    /// <summary>
    /// Before StartTimer the target is DateTime's default, so the remaining time is negative and
    /// the widget stays hidden.
    /// </summary>
    private DateTime mTimerEndTime = new DateTime();

    private int mLastTimer = 0;

    private bool mTimerHasExpired;

    private CanvasGroup mCanvasGroup;

    private CanvasGroup CanvasGroup
    {
        get
        {
            if(mCanvasGroup == null)
            {
                mCanvasGroup = GetComponent<CanvasGroup>();
            }
            return mCanvasGroup;
        }
    }

    /// <summary>
    /// Initialize timer start value
    /// </summary>
    /// <param name="secondsToAdd"> period as UTC seconds</param>
    public void StartTimer(int secondsToAdd = 86400)
    {
        DateTime time = UnbiasedTime.Instance.Now().AddSeconds(secondsToAdd);

        mTimerEndTime = time;
        mTimerHasExpired = false;
    }

    void Update()
    {
        DateTime dateTimeNow = UnbiasedTime.Instance.Now();

        TimeSpan timerRemind = mTimerEndTime - dateTimeNow;

        int intSecondsRemind = (int)timerRemind.TotalSeconds;

        // The text and alpha update only when the whole-second remainder changes, not every frame.
        if (intSecondsRemind != mLastTimer)
        {
            mLastTimer = intSecondsRemind;
            mTime.text = StringUtils.GetFullFormatedTimeSpanWithDays(timerRemind);

            SetAlpha(timerRemind.TotalSeconds > 0 ? 1 : 0);
        }

        // Fires once per timer start. The flag is set first, so a refresh that restarts the timer
        // clears it again; until then it keeps further expiry from asking the shop to refresh offers.
        if (!mTimerHasExpired && dateTimeNow >= mTimerEndTime)
        {
            mTimerHasExpired = true;
            OnExpired();
        }
    }

    void OnExpired()
    {
        SetAlpha(0);
        var shop = PremiumShop.Instance;
        if (shop != null)
        {
            shop.UpdateOffers();
        }
    }

    private void SetAlpha(float alpha = 1)
    {
        CanvasGroup.alpha = alpha;
    }
}
