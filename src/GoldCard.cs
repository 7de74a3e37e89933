using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A gold subscription of 10, 20 or 30 days: from the purchase date on, one amount of gold can be
/// claimed on each calendar day of the card. Claimed days are bits of a mask (bit i = day i);
/// a day not claimed before the date changes is lost.
/// </summary>
public class GoldCard
{
    public static readonly ObscuredInt c10DaysGoldPerDay = 50;
    public static readonly ObscuredInt c20DaysGoldPerDay = 75;
    public static readonly ObscuredInt c30DaysGoldPerDay = 100;

    /// <summary>
    /// A new card replaces the old one and starts at day 0 with nothing claimed.
    /// </summary>
    public void OnPurchase(int days)
    {
        SavedData.Instance.SetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey(), UnbiasedTime.Instance.Now());
        SavedData.Instance.SetInt(SaveKeys.GetGoldCardDurationKey(), days);
        SavedData.Instance.SetInt(SaveKeys.GetGoldCardRewardBitMaskKey(), 0);
    }

    /// <summary>
    /// Calendar days since the purchase date: 0 on the purchase day itself.
    /// </summary>
    public int GetCurrentDay()
    {
        DateTime purchaseTime = SavedData.Instance.GetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey());
        return (UnbiasedTime.Instance.Now().Date - purchaseTime.Date).Days;
    }

    public int GetDuration()
    {
        return SavedData.Instance.GetInt(SaveKeys.GetGoldCardDurationKey(), 0);
    }

    /// <summary>
    /// Gold per day of the card bought; only the three card lengths exist.
    /// </summary>
    public int GetRewardAmount()
    {
        int duration = GetDuration();
        switch (duration)
        {
            case 10:
                return c10DaysGoldPerDay;
            case 20:
                return c20DaysGoldPerDay;
            case 30:
                return c30DaysGoldPerDay;
            default:
                CSLog.ThrowException("Wrong gold card duration:" + duration);
                return 0;
        }
    }

    public bool DayIsRewarded(int day)
    {
        return (SavedData.Instance.GetInt(SaveKeys.GetGoldCardRewardBitMaskKey(), 0) & (1 << day)) != 0;
    }

    /// <summary>
    /// Marks the day claimed and, when the card has a next day, sets the reminder for it at the
    /// next midnight.
    /// </summary>
    public void OnRewarded(int day)
    {
        string key = SaveKeys.GetGoldCardRewardBitMaskKey();
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) | (1 << day));

        if (day + 1 < GetDuration())
        {
            DateTime now = UnbiasedTime.Instance.Now();
            LocalNotificationsManager.Instance.RegisterGoldCardAvailableNotification((int)(now.Date.AddDays(1) - now).TotalSeconds);
        }
    }
}
