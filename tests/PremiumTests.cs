using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Premium account, gold card, daily reward and quests. The gold card and daily reward open from the main menu's buttons, the other popups as their openers would.</summary>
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
        Run("click MainMenuSceneController.OnGoldCardTriggered", "frames 2");
        GameObject card = Engine.Objects.Single(o => o.name == "GoldCardBuyPopup" && o.activeInHierarchy);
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
        // A 10-day card bought two days ago; day 0 was claimed, day 1 missed.
        SavedData.Instance.SetDateTime(SaveKeys.GetGoldCardPurchaseTimeKey(), DateTime.Now.AddDays(-2));
        SavedData.Instance.SetInt(SaveKeys.GetGoldCardDurationKey(), 10);
        SavedData.Instance.SetInt(SaveKeys.GetGoldCardRewardBitMaskKey(), 1);
        string texts = Run("click MainMenuSceneController.OnGoldCardTriggered", "frames 2", "texts");
        Assert.Contains("GOT</color></SIZE> 50 <SIZE=18><color=#F2C712FF>OF</color></SIZE> 500", texts);
        Assert.Contains("LOST</color></SIZE> 50", texts);
        Assert.False(card.DayIsRewarded(2));

        // A double tap on OK, and the button again once today is claimed, pay nothing more.
        Run("click GoldCardGetRewardPopupController.OnOkTriggered", "click GoldCardGetRewardPopupController.OnOkTriggered", "frames 2");
        Run("click MainMenuSceneController.OnGoldCardTriggered", "frames 2");
        Assert.Equal(50, Money.Gold());
        Assert.True(card.DayIsRewarded(2));
        Assert.False(card.DayIsRewarded(1));
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("GoldCard") && o.activeInHierarchy);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheDailyRewardAdvancesOneDayPerDateAndAClockRollbackResetsIt()
    {
        StartToMainMenu();
        DailyReward reward = GameData.Instance.GetDailyReward();
        // A fresh game has nothing to claim yet: the button pays nothing.
        Run("click MainMenuSceneController.OnDailyRewardTriggered", "frames 2");
        Assert.Equal(0, Money.Gold());

        SavedData.Instance.SetDateTime(SaveKeys.GetDailyRewardLastRewardedTimeKey(), DateTime.Now.AddDays(-1));
        Assert.Contains("GoldText: +40", Run("click MainMenuSceneController.OnDailyRewardTriggered", "frames 2", "texts"));
        Assert.Equal(40, Money.Gold());
        Assert.Equal(DailyRewardDayType.Rewarded, reward.GetDayType(0));
        // A second tap the same day pays nothing.
        Run("click MainMenuSceneController.OnDailyRewardTriggered", "frames 2");
        Assert.Equal(40, Money.Gold());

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
