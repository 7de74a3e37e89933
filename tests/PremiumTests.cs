using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Premium account, gold card, daily reward and quests (jobs G1-G5). Their popups open as their openers would.</summary>
public class PremiumTests : GameTest
{
    private static GameObject Show(string prefab)
    {
        GameObject popup = PopupsManager.Instance.ShowPopup(Resources.Load<GameObject>("Prefabs/" + prefab));
        Program.Frames(2);
        return popup;
    }

    [Fact]
    public void PremiumAndGoldCardForRealMoneyAreRefused()
    {
        StartToMainMenu();
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        GameObject premium = Show("PremiumBuyPopup");
        Assert.Contains("$6.99", Run("texts"));
        Run("click PremiumBuyPopupController.On10DaysBuyTriggered", "click PremiumBuyPopupController.On30DaysBuyTriggered", "frames 3");
        GameObject card = Show("GoldCardBuyPopup");
        Run("click GoldCardBuyPopupController.On10DaysCardBuyTriggered", "click GoldCardBuyPopupController.On30DaysCardBuyTriggered", "frames 3");
        Assert.False(GameData.Instance.GetPremium().IsActive());
        Assert.Equal(0, GameData.Instance.GetGoldCard().GetDuration());
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetAdsDisabledKey(), false));
        Assert.True(premium.activeSelf && card.activeSelf, "the buy popups stay open");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheGoldCardPaysTodaysGoldOnceAndCountsMissedDaysAsLost()
    {
        StartToMainMenu();
        GoldCard card = GameData.Instance.GetGoldCard();
        card.OnPurchase(10);
        // Bought two days ago; day 0 was claimed, day 1 missed.
        SavedData.Instance.SetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey(), DateTime.Now.AddDays(-2));
        card.OnRewarded(0);
        Show("GoldCardGetRewardPopup");
        string texts = Run("texts");
        Assert.Contains("GOT</color></SIZE> 50 <SIZE=18><color=#F2C712FF>OF</color></SIZE> 500", texts);
        Assert.Contains("LOST</color></SIZE> 50", texts);
        Assert.False(card.DayIsRewarded(2));

        Run("click GoldCardGetRewardPopupController.OnOkTriggered", "frames 2");
        Assert.Equal(50, Money.Gold());
        Assert.True(card.DayIsRewarded(2));
        Assert.False(card.DayIsRewarded(1));
        Assert.DoesNotContain(Engine.Objects, o => o.name == "GoldCardGetRewardPopup" && o.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheDailyRewardAdvancesOneDayPerDateAndAClockRollbackResetsIt()
    {
        StartToMainMenu();
        DailyReward reward = GameData.Instance.GetDailyReward();
        Assert.False(reward.CanCollect());

        SavedData.Instance.SetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey(), DateTime.Now.AddDays(-1));
        Assert.Equal(0, reward.GetAwaitingToClaimDay());
        reward.Collect(2, Resources.Load<GameObject>("Prefabs/RewardsCollectedPopup"));
        Program.Frames(2);
        Assert.Equal(80, Money.Gold());
        Assert.Equal(DailyRewardDayType.Rewarded, reward.GetDayType(0));
        Assert.False(reward.CanCollect());

        // A last claim three days ahead (the clock was put back) starts the wait again from now.
        SavedData.Instance.SetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey(), DateTime.Now.AddDays(3));
        new DailyReward();
        Assert.InRange(reward.GetTimeRemained().TotalHours, 0, 24);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AQuestIsCompletedByItsGoalAndCollectedOnce()
    {
        StartToMainMenu();
        QuestRankGain quest = new QuestRankGain();
        Assert.False(quest.Restore());
        quest.Activate();
        Assert.False(quest.IsComplete());
        GameData.Instance.GetPlayerData().EarnRank(quest.GetGoal());
        Assert.True(quest.IsComplete());
        int dollars = quest.GetRewards().GetReward(0).GetRewardAmount();
        int gold = quest.GetRewards().GetReward(1).GetRewardAmount();
        quest.Collect(2);
        Assert.Equal(2 * dollars, Money.Dollars());
        Assert.Equal(2 * gold, Money.Gold());
        Assert.False(new QuestRankGain().Restore());
    }
}
