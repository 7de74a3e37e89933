/*
 * Drives the market scene as a player would, through host commands (click, press, frames, texts),
 * and checks the effects in the currencies, item counts, chest bonus and saved keys. Each test
 * first reaches the market through OpenMarket, except the offer-timer test, which must store its
 * timer stamps before the market scene loads. The small helpers find scene objects by name, read
 * the chest bonus and open the premium chest view. Every test ends by asserting that the engine
 * logged no exception.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Market: opened from the main menu.</summary>
public class MarketTests : GameTest
{
    /// <summary>
    /// Starts at the main menu and taps the market button. It allows up to 300 frames for
    /// MARKET_SCENE to become active, then runs five more frames before the test acts.
    /// </summary>
    private void OpenMarket()
    {
        StartToMainMenu();
        Run("click MainMenuSceneController.OnMarketTriggered");
        RunUntil(() => Scene == "MARKET_SCENE", 300);
        Program.Frames(5);
    }

    /// <summary>
    /// First throws if no object has this name; if several do, the earliest in Engine.Objects is
    /// returned.
    /// </summary>
    private static GameObject Object(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    /// <summary>
    /// Each premium chest opening adds 300 to this counter, so the tests count openings as Bonus /
    /// 300.
    /// </summary>
    private static int Bonus { get { return GameData.Instance.GetChestBonus().Bonus(); } }

    /// <summary>Opens the view of the premium chest with a tap on its chest button on the chests page.</summary>
    private static void ShowPremiumChest()
    {
        Run("click MarketTabs.OnChestsTriggered", "frames 2", "press ChestPremium", "frames 2");
    }

    [Fact]
    public void TabsShowTheChosenPageAloneAndBackLeaves()
    {
        OpenMarket();
        // Each tab and a text that only its page shows.
        string[,] tabs = {
            { "OnMarketTriggered", "OfferName: STANDARD GOLD" }, { "OnGoldTriggered", "PriceText: $0.99" },
            { "OnDollarsTriggered", "AmountText: " + StringUtils.GetFormatedInt(50000000) },
            { "OnItemsTriggered", "TitleText: EXTINGUISHER" }, { "OnChestsTriggered", "ValueText: 0/2500" } };
        // Each tab click is checked against the marker text of every page: the clicked page's
        // marker must appear and the other four must not. For example, OnGoldTriggered must show
        // "PriceText: $0.99" and no "ValueText: 0/2500".
        for (int tab = 0; tab < tabs.GetLength(0); tab++)
        {
            string texts = Run("click MarketTabs." + tabs[tab, 0], "frames 2", "texts");
            for (int page = 0; page < tabs.GetLength(0); page++)
            {
                Assert.True(texts.Contains(tabs[page, 1]) == (page == tab), tabs[tab, 0] + " shows " + tabs[page, 1] + ": " + (page == tab));
            }
        }
        // The chests page shows only the platinum balance.
        Assert.False(Object("Gold").activeSelf);
        Assert.True(Object("Platinum").activeSelf);
        // Back must return to the main menu within 300 frames.
        Run("click MarketSceneController.OnBackTriggered");
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 300);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachDollarPackageAndItemIsBoughtWithGoldAndShortGoldSwitchesToTheGoldTab()
    {
        OpenMarket();
        // The prices and amounts line up by index with the five dollar packages, and the types
        // with the three item packages.
        int[] prices = { 250, 650, 2000, 5600, 18500 };
        int[] amounts = { 500000, 1500000, 5000000, 15000000, 50000000 };
        ItemType[] types = { ItemType.ShipRepair, ItemType.SpeedIncrease, ItemType.Extinguisher };
        Items items = GameData.Instance.GetItems();
        int[] owned = types.Select(t => items.ItemsCount(t)).ToArray();
        // The 27000 pays for all five dollar packages (250 + 650 + 2000 + 5600 + 18500). The 110
        // that remains pays for the three items, which is why gold ends at 0.
        Money.EarnGold(27000 + 40 + 30 + 40);
        Run("click MarketTabs.OnDollarsTriggered", "frames 2");
        for (int i = 0; i < 5; i++)
        {
            int gold = Money.Gold(), dollars = Money.Dollars();
            // "#i" addresses the i-th instance of the package controller.
            Run("click MarketDollarsPackageController#" + i + ".OnTriggered", "frames 1");
            Assert.Equal(gold - prices[i], Money.Gold());
            Assert.Equal(dollars + amounts[i], Money.Dollars());
        }
        Run("click MarketTabs.OnItemsTriggered", "frames 2");
        for (int i = 0; i < 3; i++)
        {
            Run("click MarketItemsPackageController#" + i + ".OnTriggered", "frames 1");
            Assert.Equal(owned[i] + 1, items.ItemsCount(types[i]));
        }
        Assert.Equal(0, Money.Gold());
        // After the last purchase, the items page shows the extinguisher's owned count.
        Assert.Contains("OwnedText: OWNED:" + (owned[2] + 1), Run("texts"));

        // Short of gold: nothing is bought, and the market switches to the gold tab.
        Run("click MarketItemsPackageController.OnTriggered", "frames 2");
        // The repair count is still one above its starting value, so the unindexed click bought
        // nothing.
        Assert.Equal(owned[0] + 1, items.ItemsCount(ItemType.ShipRepair));
        Assert.True(Object("GoldPage").activeSelf);
        // The five amounts add up to 72000000. The dollar total is unchanged, so the second dollar
        // click bought nothing with empty gold, and the gold page stays shown.
        Run("click MarketTabs.OnDollarsTriggered", "frames 2", "click MarketDollarsPackageController.OnTriggered", "frames 2");
        Assert.Equal(72000000, Money.Dollars());
        Assert.True(Object("GoldPage").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoldAndPlatinumPackagesForRealMoneyGrantNothing()
    {
        OpenMarket();
        Assert.Contains("PriceText: $0.99", Run("click MarketTabs.OnGoldTriggered", "frames 2", "texts"));
        // Even a store that answers "paid" meets the game's own purchase checks.
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        // Both buy buttons are tapped, then five frames run so the store's answer can arrive.
        // Neither balance moves.
        Run("click MarketGoldPackageController.OnTriggered", "click MarketPlatinumPackageController.OnTriggered", "frames 5");
        Assert.Equal(0, Money.Gold());
        Assert.Equal(0, Money.Platinum());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AChestIsPaidItsPrizeGrantedAndShownAfterTheReel()
    {
        OpenMarket();
        Money.EarnGold(150);
        // The chests page's second chest button: the premium chest, paid with gold.
        ShowPremiumChest();
        Assert.Contains("SpinButtonText: Open - 150 <color=#ffa500ff>GOLD</color>", Run("texts"));
        int repairs = GameData.Instance.GetItems().ItemsCount(ItemType.ShipRepair);
        Run("click ChestViewWindow.OnSpinClick", "frames 1");
        Assert.Equal(300, Bonus);
        bool granted = Money.Dollars() > 0 || Money.Gold() > 0 || Money.Platinum() > 0
            || GameData.Instance.GetPremium().IsActive() || GameData.Instance.GetItems().ItemsCount(ItemType.ShipRepair) > repairs;
        Assert.True(granted);
        // Gold is 0 after paying 150 of 150, or 200 if the prize was itself 200 gold.
        Assert.True(Money.Gold() == 0 || Money.Gold() == 200, "paid 150 gold");
        // After 120 frames the reel has finished. It then shows its close button and holds exactly
        // one prize.
        Program.Frames(120);
        ChestReelWindow reel = Find<ChestReelWindow>();
        Assert.True(Field<GameObject>(reel, "mCloseButton").activeSelf);
        Assert.Single(Field<System.Collections.IList>(reel, "mPrizeItems"));
        Run("click ChestReelWindow.OnCloseTriggered", "frames 1");
        Assert.Null(Find<ChestReelWindow>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShortGoldOpensNoChestAndX10OpensOnlyWhatCanBePaid()
    {
        OpenMarket();
        Money.EarnGold(100);
        ShowPremiumChest();
        Run("click ChestViewWindow.OnSpinClick", "frames 1");
        // 100 gold is below the 150 price, so no money is taken and the bonus stays 0.
        Assert.Equal(100, Money.Gold());
        Assert.Equal(0, Bonus);

        // This brings gold to 450, enough for three openings at 150. Gold prizes can pay for more,
        // up to ten.
        Money.EarnGold(350);
        ShowPremiumChest();
        Run("click ChestViewWindow.OnSpinX10Click", "frames 1");
        int opened = Bonus / 300;
        Assert.InRange(opened, 3, 10);
        // Either all ten chests opened, or the openings stopped when gold fell below one price.
        Assert.True(opened == 10 || Money.Gold() < 150);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheEpicChestOpensOnlyWithAFullBonusAndUsesIt()
    {
        OpenMarket();
        // 2499 is one short of the full 2500. The spin button is disabled, and a click neither
        // opens the chest nor spends anything.
        SavedData.Instance.SetInt(SaveKeys.GetChestBonusKey(), 2499);
        Run("click MarketTabs.OnChestsTriggered", "frames 2", "click ChestBonusSlider.OnTriggerClick", "frames 2");
        Assert.Contains("ValueText: 2499/2500", Run("texts"));
        Assert.False(Field<Button>(Find<ChestViewWindow>(), "mSpinButton").interactable);
        Run("click ChestViewWindow.OnSpinClick", "frames 1");
        Assert.Equal(2499, Bonus);
        Assert.Equal(0, Money.Gold() + Money.Platinum());

        SavedData.Instance.SetInt(SaveKeys.GetChestBonusKey(), 2500);
        Run("frames 2");
        Assert.Contains("ProcentText: 100 <color=orange>%</color>", Run("texts"));
        Run("click ChestBonusSlider.OnTriggerClick", "frames 2", "click ChestViewWindow.OnSpinClick", "frames 1");
        // A full bonus opens the epic chest and resets the bonus to 0. The prize must be one of
        // the four outcomes listed below.
        Assert.Equal(0, Bonus);
        Assert.True(Money.Gold() == 500 || Money.Platinum() == 100 || GameData.Instance.GetPremium().IsActive()
            || PlayerShipsState.Instance.IsPurchased("Musashi"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APremiumShopOfferShowsItsDetailsAndItsPurchaseIsRefused()
    {
        OpenMarket();
        string texts = Run("texts");
        Assert.Contains("OfferName: STANDARD GOLD", texts);
        Assert.Contains("OfferPrice: $4.99", texts);
        // The third offer's card opens a popup with the offer's contents.
        Run("click PremiumShopUiOffer#2.OnClick", "frames 1");
        PremiumShopUiOfferPopup popup = Find<PremiumShopUiOfferPopup>();
        Assert.NotNull(popup);
        Assert.Contains("Text: GOLD\n <color=orange>+500</color>", Run("texts"));

        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        // A store that answers paid still grants nothing. The popup stays open and the offer is
        // not marked as acquired.
        Run("click PremiumShopUiOfferPopup.BuyClick", "frames 5");
        Assert.Equal(0, Money.Gold());
        Assert.True(popup.gameObject.activeSelf);
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetPremiumShopOfferAquireKey("OfferStandartgold"), false));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnExpiredOfferTimerStartsANewRound()
    {
        StartToMainMenu();
        // 86399.5 s is half a second short of a full day (86400 s). After the 1.2 s sleep, every
        // offer's timer has run out.
        DateTime almostOver = DateTime.Now.AddSeconds(-86399.5);
        foreach (PremiumShopOffer offer in PremiumShop.Instance.GetOfferList())
        {
            SavedData.Instance.SetDateTime(SaveKeys.GetPremiumShopTimerStampKey(offer.GetName()), almostOver);
        }
        Run("click MainMenuSceneController.OnMarketTriggered");
        RunUntil(() => Scene == "MARKET_SCENE", 300);
        Program.Frames(2);
        // The offer clock is the real one.
        System.Threading.Thread.Sleep(1200);
        Program.Frames(2);
        DateTime stamp = SavedData.Instance.GetDateTime(SaveKeys.GetPremiumShopTimerStampKey("OfferStandartgold"));
        // A stamp from the last minute means the expired round was replaced, and the timer starts
        // again near 23:59:59.
        Assert.True(stamp > DateTime.Now.AddMinutes(-1), "a new round started");
        Assert.Contains("Time: 23:59:5", Run("texts"));
        Assert.Empty(Engine.Exceptions);
    }
}
