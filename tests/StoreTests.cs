/*
 * Runs store purchases end to end. EnterStore reaches the menu, optionally marks a ship as
 * purchased, and clicks into STORE_SCENE; Select presses a ship's list button, after which the
 * panels shown for that ship are checked by component type. Money is granted through Money and
 * level through PlayerData rank, and results are read from PlayerShipsState, the scene name, the
 * market tab and the printed texts. A purchase short of funds sends the player to the matching
 * market tab, and rent expiry is forced by rewriting the expiry time in SavedData.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The store: browse ships, buy forever, premium ship, rent, use an owned ship, locked reasons.
/// A new player is level 1, owns only the default ship and has no money.
/// </summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// A ship named here is marked purchased before entering, so the store opens with it already
    /// owned.
    /// </summary>
    private void EnterStore(string ownedShip = null)
    {
        StartToMainMenu();
        if (ownedShip != null)
        {
            State.SetPurchased(ownedShip, true);
        }
        // Ten frames are enough for the store to load; the assert stops the test at once if the
        // menu handler went elsewhere.
        Run("click MainMenuSceneController.OnStoreTriggered", "frames 10");
        Assert.Equal("STORE_SCENE", Scene);
    }

    /// <summary>Presses the ship's button in the store's list.</summary>
    private static void Select(string ship)
    {
        // Includes inactive buttons, matches on the GameObject name and invokes onClick as a tap
        // would; First throws if no button has that name. The two frames let the store update its
        // panels.
        Find<StoreShipsScroller>().GetComponentsInChildren<StoreShipButton>(true).First(b => b.name == ship).GetComponent<Button>().onClick.Invoke();
        Run("frames 2");
    }

    /// <summary>The action panel that StoreShipState shows, by its component's name.</summary>
    private static bool Shown<T>() where T : Component
    {
        // An object counts only if it is active in the whole hierarchy, so a panel under a hidden
        // parent is not shown.
        return Engine.Objects.Any(o => o.activeInHierarchy && o.GetComponent<T>() != null);
    }

    private static void SetLevel(int level)
    {
        PlayerData player = GameData.Instance.GetPlayerData();
        // Earns exactly the gap between the current rank and that level's rank; from a new
        // player's rank, level 6 earns the whole rank of level 6. This assumes the current rank is
        // not already above it.
        player.EarnRank(player.GetLevelRank(level) - player.Rank());
    }

    private static MarketTabs.Tab MarketTab
    {
        // Reads the private static current tab by reflection; if the field is renamed, GetField
        // returns null and this throws.
        get { return (MarketTabs.Tab)typeof(MarketTabs).GetField("sCurrentTab", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
    }

    private static PlayerShipsState State { get { return PlayerShipsState.Instance; } }

    [Fact]
    public void BrowseShowsEveryShipAndTheChosenOneWithItsBuyPanel()
    {
        EnterStore();
        // One list button per name in Ships.sShipsName, inactive ones included, and the default
        // ship starts selected with its use button shown.
        Assert.Equal(Ships.sShipsName.Length, Find<StoreShipsScroller>().GetComponentsInChildren<StoreShipButton>(true).Length);
        Assert.True(Shown<StoreUseThisShipButton>());

        Select("Fletcher");

        Assert.Equal("Fletcher", MenuShipController.Instance.GetCurrentShip().GetName());
        Assert.Contains("ShipName: USS FLETCHER", Run("texts"));
        Assert.True(Shown<StoreBuyForeverButton>() && Shown<StoreRentingButtons>());
        Assert.False(Shown<StoreUseThisShipButton>());
        Assert.Empty(Engine.Exceptions);
        Run("click StoreSceneController.OnBackTriggered", "frames 10");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
    }

    [Fact]
    public void BuyForeverSpendsThePriceAndPutsTheShipInUse()
    {
        EnterStore();
        // 70000 dollars is exactly Fletcher's price, so buying leaves 0; the next test's 69999 is
        // one short.
        Money.EarnDollars(70000);
        Select("Fletcher");

        Run("click StoreBuyForeverButton.OnTriggered", "frames 2");

        Assert.Equal(0, Money.Dollars());
        Assert.True(State.IsPurchased("Fletcher"));
        Assert.Equal("Fletcher", State.GetCurrentInUseShip());
        Assert.NotNull(Find<ShipBoughtPopupController>());
        Assert.True(Shown<StoreUseThisShipButton>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyForeverShortOfDollarsBuysNothingAndOpensTheDollarsMarket()
    {
        EnterStore();
        // One dollar short: nothing is spent, the ship stays unacquired, the default stays in use,
        // and the dollars tab opens.
        Money.EarnDollars(69999);
        Select("Fletcher");

        Run("click StoreBuyForeverButton.OnTriggered", "frames 10");

        Assert.Equal(69999, Money.Dollars());
        Assert.False(State.IsAcquired("Fletcher"));
        Assert.Equal(Ships.sDefaultShip, State.GetCurrentInUseShip());
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Dollars, MarketTab);
    }

    [Fact]
    public void PremiumShipForRealMoneyStaysRefused()
    {
        // Makes the in-app purchase answer as paid; the finally block resets it so later tests see
        // the default.
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        try
        {
            EnterStore();
            // Level 6 and large gold and dollar balances rule out every in-game reason to refuse,
            // so only the real-money path remains.
            SetLevel(6);
            Money.EarnGold(100000);
            Money.EarnDollars(10000000);
            Select("Mahan");
            Assert.True(Shown<StoreBuyForeverButton>());
            Assert.False(Shown<StoreRentingButtons>());

            // Thirty frames give the purchase flow time to finish. Afterwards no ship was granted,
            // ads are still enabled, and neither currency moved.
            Run("click StoreBuyForeverButton.OnTriggered", "frames 30");

            Assert.False(State.IsAcquired("Mahan"));
            Assert.Equal(Ships.sDefaultShip, State.GetCurrentInUseShip());
            Assert.False(SavedData.Instance.GetBool(SaveKeys.GetAdsDisabledKey(), false));
            Assert.Equal(100000, Money.Gold());
            Assert.Equal(10000000, Money.Dollars());
        }
        finally
        {
            AndroidInAppPurchaseManager.TestAnswersPaid = false;
        }
    }

    [Fact]
    public void RentForOneDayPaysAndShowsTheTimeLeft()
    {
        EnterStore();
        // 4900 dollars is exactly Fletcher's one-day rent, the period selected before any other is
        // picked.
        Money.EarnDollars(4900);
        Select("Fletcher");

        Run("click StoreRentingButtons.OnRentTriggered", "frames 2");

        Assert.Equal(0, Money.Dollars());
        Assert.True(State.IsRented("Fletcher") && !State.IsPurchased("Fletcher"));
        // A fresh one-day rent has just under 24 hours left, so within two frames the timer text
        // reads 23:59:5 and one more digit.
        Assert.InRange(State.GetRentTimeRemained("Fletcher").TotalHours, 23.9, 24.0);
        Assert.Equal("Fletcher", State.GetCurrentInUseShip());
        Assert.True(Shown<StoreRentTimer>() && Shown<StoreUseThisShipButton>());
        Assert.Contains("Time: 23:59:5", Run("texts"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RentFor7DaysIsPaidInDollarsAnd30DaysInGold()
    {
        EnterStore();
        Money.EarnDollars(21000);
        Money.EarnGold(20);
        Select("Fletcher");
        // Choosing the 7-day period changes the shown price to 21 000, with a space between digit
        // groups; the rent button then pays it.
        Run("click StoreRentingButtons.OnRentFor7DaysTriggered", "frames 1");
        Assert.Contains("Price: 21 000", Run("texts"));
        Run("click StoreRentingButtons.OnRentTriggered", "frames 2");
        Assert.Equal(0, Money.Dollars());
        Assert.InRange(State.GetRentTimeRemained("Fletcher").TotalDays, 6.99, 7.0);

        Select("Type1936ClassDestroyer");
        // The 30-day rent of this ship costs exactly 20 gold, and the most recently rented ship
        // becomes the one in use.
        Run("click StoreRentingButtons.OnRentFor30DaysTriggered", "click StoreRentingButtons.OnRentTriggered", "frames 2");
        Assert.Equal(0, Money.Gold());
        Assert.InRange(State.GetRentTimeRemained("Type1936ClassDestroyer").TotalDays, 29.99, 30.0);
        Assert.Equal("Type1936ClassDestroyer", State.GetCurrentInUseShip());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RentShortOfGoldRentsNothingAndOpensTheGoldMarket()
    {
        EnterStore();
        // 24 gold is not enough for Fletcher's 30-day rent, so nothing is taken and the gold tab
        // opens.
        Money.EarnGold(24);
        Select("Fletcher");

        Run("click StoreRentingButtons.OnRentFor30DaysTriggered", "click StoreRentingButtons.OnRentTriggered", "frames 10");

        Assert.Equal(24, Money.Gold());
        Assert.False(State.IsAcquired("Fletcher"));
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Gold, MarketTab);
    }

    [Fact]
    public void ExpiredRentLosesTheShipAndItsUse()
    {
        EnterStore();
        Money.EarnDollars(4900);
        Select("Fletcher");
        Run("click StoreRentingButtons.OnRentTriggered", "frames 2");

        // The day has passed.
        SavedData.Instance.SetDateTime(SaveKeys.GetShip_RentExpireTimeKey("Fletcher"), DateTime.Now.AddSeconds(-1));
        // Two frames after the expiry is moved one second into the past, the store lists the ship
        // as unowned and shows its buy panel again.
        Run("frames 2");

        Assert.False(State.IsAcquired("Fletcher"));
        Assert.True(Shown<StoreBuyForeverButton>());
        Assert.False(Shown<StoreRentTimer>() || Shown<StoreUseThisShipButton>());
        // The loading screen and the waiting room put the player back on an owned ship.
        State.Check();
        // Check puts the default ship back in use once the rented one is lost.
        Assert.Equal(Ships.sDefaultShip, State.GetCurrentInUseShip());
    }

    [Fact]
    public void UseThisShipPutsAnOwnedShipInUseAndGoesToTheMenu()
    {
        // Fletcher is owned before entering, so selecting it shows the use button instead of the
        // buy panels.
        EnterStore("Fletcher");
        Select("Fletcher");

        Run("click StoreUseThisShipButton.OnTriggered", "frames 10");

        Assert.Equal("Fletcher", State.GetCurrentInUseShip());
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        Assert.Contains("USS FLETCHER", Run("texts"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelLockedShipOnlyTellsTheLevelNeeded()
    {
        EnterStore();
        Money.EarnDollars(95000);
        // Majestic needs level 2 and a new player is level 1, so even with 95000 dollars only the
        // level panel shows.
        Select("Majestic");
        Assert.True(Shown<StoreLevelNeededButton>());
        Assert.False(Shown<StoreBuyForeverButton>() || Shown<StoreRentingButtons>());

        Run("click StoreLevelNeededButton.OnTriggered", "frames 2");

        // The message states both the required level and the current level, and no money moves.
        Assert.Contains("YOU NEED LEVEL 2 TO BUY THIS SHIP. YOUR LEVEL IS 1.", Run("texts"));
        Assert.False(State.IsAcquired("Majestic"));
        Assert.Equal(95000, Money.Dollars());
    }

    [Fact]
    public void ChestAndDailyRewardShipsPointToTheirSourceInsteadOfASale()
    {
        EnterStore();
        // Level 30 removes any level lock, so the panel shown reflects only where each ship comes
        // from.
        SetLevel(30);
        Select("Yukikaze");
        Assert.True(Shown<StoreGetItInDailyRewardButton>());
        Assert.False(Shown<StoreBuyForeverButton>() || Shown<StoreRentingButtons>());
        Run("click StoreGetItInDailyRewardButton.OnTriggered", "frames 2");
        Assert.Contains("THIS SHIP CAN BE WON IN THE DAILY REWARDS.", Run("texts"));

        Select("Musashi");
        Assert.True(Shown<StoreGetFromChestButton>());
        Assert.False(Shown<StoreBuyForeverButton>() || Shown<StoreRentingButtons>());
        // The chest panel opens the market on its chests tab, while the daily reward panel only
        // shows a message.
        Run("click StoreGetFromChestButton.OnTriggered", "frames 10");
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Chests, MarketTab);
        Assert.False(State.IsAcquired("Musashi") || State.IsAcquired("Yukikaze"));
    }
}
