/*
 * Runs a 28-day reward calendar whose state is two SavedData values: the last claimed day index,
 * and the time of the last claim or of first initialization. GetDayType compares the calendar date
 * of that time with UnbiasedTime's now to class each day as rewarded, awaiting or locked.
 * GetAwaitingToClaimDay and CanCollect scan those classes. Collect pays the awaiting day, shows a
 * popup, advances both values and schedules the next notification.
 */
using System;
using UnityEngine;

public class DailyReward
{
    public const int sDaysCount = 28;

    /// <summary>
    /// Maps day index to reward. Entries 6, 13, 20 and 27, the last day of each week, are Ship.
    /// </summary>
    private RewardType[] mRewards = new RewardType[]
    {
        RewardType.Gold, RewardType.ShipRepair, RewardType.Dollars, RewardType.SpeedIncrease, RewardType.Gold, RewardType.Extinguisher, RewardType.Ship,
        RewardType.Dollars, RewardType.Extinguisher, RewardType.Gold, RewardType.ShipRepair, RewardType.Dollars, RewardType.SpeedIncrease, RewardType.Ship,
        RewardType.Gold, RewardType.ShipRepair, RewardType.Dollars, RewardType.SpeedIncrease, RewardType.Gold, RewardType.Extinguisher, RewardType.Ship,
        RewardType.Dollars, RewardType.Extinguisher, RewardType.Gold, RewardType.ShipRepair, RewardType.Dollars, RewardType.SpeedIncrease, RewardType.Ship
    };

    public DailyReward()
    {
        string lastTimeKey = SaveKeys.GetDailyRewardLastRewardedTimeKey();

        // Init
        if (!SavedData.Instance.HasKey(lastTimeKey))
        {
            // Storing now on first run keeps day 0 locked until the next calendar date, because
            // GetDayType needs a date change since this time.
            SavedData.Instance.SetDateTime(lastTimeKey, UnbiasedTime.Instance.Now());

            LocalNotificationsManager.Instance.RegisterDailyRewardAvailableNotification((int)GetTimeRemained().TotalSeconds);
        }

        // GetTimeRemained exceeds one whole day only when the stored time lies on a date at least
        // two days after now. In that case the stored time is reset to now.
        if (GetTimeRemained().Days > 1)
        {
            SavedData.Instance.SetDateTime(lastTimeKey, UnbiasedTime.Instance.Now());
        }
    }

    public RewardType GetRewardType(int index)
    {
        return mRewards[index];
    }

    public int GetRewardAmount(int index)
    {
        RewardType rewardType = GetRewardType(index);

        // Amounts grow with the calendar week: day index 9 gives 9 / 7 + 1 = 2, so Gold on day 9
        // pays 40 * 2 = 80.
        int weekMultiplier = index / 7 + 1;

        switch (rewardType)
        {
            case RewardType.Dollars:
                return 100000 * weekMultiplier;
            case RewardType.Gold:
                return 40 * weekMultiplier;
            case RewardType.ShipRepair:
                return 4 * weekMultiplier;
            case RewardType.SpeedIncrease:
                return 4 * weekMultiplier;
            case RewardType.Extinguisher:
                return 3 * weekMultiplier;
            case RewardType.Ship:
                return 0;
            default:
                CSLog.ThrowException("Wrong reward type:" + rewardType);
                return 0;
        }
    }

    public DailyRewardDayType GetDayType(int index)
    {
        int lastDayIndex = SavedData.Instance.GetInt(SaveKeys.GetDailyRewardLastRewardedDayKey(), -1);
        DateTime lastTime = SavedData.Instance.GetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey());
        DateTime now = UnbiasedTime.Instance.Now();

        int daysSinceLastTime = (now.Date - lastTime.Date).Days;
        // Only the day after the last claimed one can await, and only once the date has changed;
        // missed days do not move it forward. With day 4 claimed yesterday, day 5 awaits; with day
        // 4 claimed today, nothing awaits.
        int awaitingToClaimDay = daysSinceLastTime > 0 ? (lastDayIndex + 1) : -1;

        if (index <= lastDayIndex)
            return DailyRewardDayType.Rewarded;

        if (index > awaitingToClaimDay)
            return DailyRewardDayType.Locked;

        return DailyRewardDayType.AwaitingToClaim;
    }

    public int GetAwaitingToClaimDay()
    {
        // At most one index can match. After day 27 is claimed, the awaiting index would be 28,
        // which is outside this loop, so -1 is returned.
        for (int i = 0; i < sDaysCount; i++)
        {
            if (GetDayType(i) == DailyRewardDayType.AwaitingToClaim)
                return i;
        }

        return -1;
    }

    public bool CanCollect()
    {
        return GetAwaitingToClaimDay() >= 0;
    }

    /// <summary>
    /// CanCollect must be true first: with no awaiting day, dayToClaim is -1 and reading the reward
    /// table at that index throws.
    /// </summary>
    public void Collect(int multiplier, GameObject rewardCollectedSuccessfullyPopup)
    {
        Currency currency = GameData.Instance.GetCurrency();
        Items items = GameData.Instance.GetItems();

        int dayToClaim = GetAwaitingToClaimDay();
        int rewardAmount = GetRewardAmount(dayToClaim) * multiplier;
        RewardType rewardType = GetRewardType(dayToClaim);
        int goldEarned = 0;
        int dollarsEarned = 0;
        int shipRepairsEarned = 0;
        int speedIncreasesEarned = 0;
        int extinguishersEarned = 0;
        string shipForReward = null;

        if (rewardType == RewardType.Ship)
        {
            // dayToClaim / 7 turns day 27 into week 3, which ShipsData matches to Week4 ships.
            shipForReward = ShipsData.Instance.GetShipForDailyReward(dayToClaim / 7);
            PlayerShipsState.Instance.SetPurchased(shipForReward, true);
        }
        else if (rewardType == RewardType.Dollars)
        {
            currency.EarnDollars(rewardAmount);
            dollarsEarned = rewardAmount;
        }
        else if (rewardType == RewardType.Gold)
        {
            currency.EarnGold(rewardAmount);
            goldEarned = rewardAmount;
        }
        else if (rewardType == RewardType.ShipRepair)
        {
            items.EarnItems(ItemType.ShipRepair, rewardAmount);
            shipRepairsEarned = rewardAmount;
        }
        else if (rewardType == RewardType.SpeedIncrease)
        {
            items.EarnItems(ItemType.SpeedIncrease, rewardAmount);
            speedIncreasesEarned = rewardAmount;
        }
        else if (rewardType == RewardType.Extinguisher)
        {
            items.EarnItems(ItemType.Extinguisher, rewardAmount);
            extinguishersEarned = rewardAmount;
        }
        else
        {
            CSLog.ThrowException("Unknown reward type:" + rewardType);
        }

        // Doubling adds a flat 20000 to the dollars shown in the popup, and credits the same
        // amount to the currency.
        if (multiplier == 2)
        {
            currency.EarnDollars(20000);
            dollarsEarned += 20000;
        }

        GameObject popup = PopupsManager.Instance.ShowPopup(rewardCollectedSuccessfullyPopup);
        popup.GetComponent<RewardsCollectedPopup>().SetRewards(goldEarned, dollarsEarned, shipRepairsEarned, speedIncreasesEarned, extinguishersEarned, shipForReward);
        // These values are saved after the payout, so the claimed day reads as Rewarded and the
        // next day stays Locked until the date changes.
        SavedData.Instance.SetInt(SaveKeys.GetDailyRewardLastRewardedDayKey(), dayToClaim);
        SavedData.Instance.SetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey(), UnbiasedTime.Instance.Now());

        LocalNotificationsManager.Instance.RegisterDailyRewardAvailableNotification((int)GetTimeRemained().TotalSeconds);
    }

    public TimeSpan GetTimeRemained()
    {
        DateTime lastTime = SavedData.Instance.GetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey());
        DateTime now = UnbiasedTime.Instance.Now();
        int daysSinceLastTime = (now.Date - lastTime.Date).Days;

        // Any date change since the last claim means the reward is ready now, so no wait is
        // reported.
        if (daysSinceLastTime >= 1)
            return TimeSpan.Zero;

        lastTime = lastTime.AddDays(1);
        // Otherwise the wait runs to the midnight that starts the day after the last claim. A
        // claim at 22:00 checked at 23:00 the same day leaves 1 hour.
        return new DateTime(lastTime.Year, lastTime.Month, lastTime.Day, 0, 0, 0) - now;
    }
}
