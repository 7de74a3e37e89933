/*
 * Tests the workshop screen by driving it through the base class's Run commands (clicks on
 * handlers, key presses, frame steps, text dumps) and then checking the scene name, on-screen
 * texts, money, shells and saved ship state. Each test first calls EnterWorkshop, which goes from
 * startup through the main menu into the workshop. Upgrade timers are skipped by moving the saved
 * start time back with Elapse rather than by waiting. The market's selected tab is read through
 * reflection. Most tests end by checking that Engine.Exceptions is empty.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Workshop jobs as the host builds WORK_SHOP_SCENE, entered from the main menu.</summary>
public class WorkshopTests : GameTest
{
    /// <summary>
    /// Tests that never switch ships read and write state under this name, so it has to match the
    /// ship the workshop opens with.
    /// </summary>
    private const string Ship = "RoyalSovereign";
    private const ShipSpecificationType HP = ShipSpecificationType.HP;
    private const ShipWeaponType MainGun = ShipWeaponType.MainGun;

    /// <summary>
    /// The getter reads the singleton on every use, so each call sees whatever instance exists at
    /// that moment.
    /// </summary>
    private static PlayerShipsState Ships { get { return PlayerShipsState.Instance; } }

    /// <summary>Starts the game, closes the entry popups and opens the workshop (HP is selected there).</summary>
    private void EnterWorkshop()
    {
        // The entry popups must be closed before the menu click, or they would stay on top of the
        // menu and the click would not open the workshop.
        StartToMainMenu();
        ClosePopups();
        // Thirty frames are given so the scene change can finish before the scene name is checked.
        Run("click MainMenuSceneController.OnWorkShopTriggered", "frames 30");
        Assert.Equal("WORK_SHOP_SCENE", Scene);
    }

    private static void SelectMainGun()
    {
        // The button is named without an index, so the first weapon button is clicked, which the
        // tests treat as the main guns.
        Run("click WorkShopSceneController.OnWeaponTriggered WorkShopWeaponButton", "frames 3");
    }

    private static void SelectShells()
    {
        Run("click WorkShopSceneController.OnShellTriggered WorkShopShellButton", "frames 3");
    }

    /// <summary>Moves a running upgrade's start back by the given seconds, as if that time had passed.</summary>
    private static void Elapse(string startKey, int seconds)
    {
        // Moves the stored start time back rather than the clock forward, so the upgrade timer
        // counts the shift as time already spent; for example, Elapse(key, 59) turns a start of T
        // into T−59 s.
        SavedData.Instance.SetDateTime(startKey, SavedData.Instance.GetDateTime(startKey).AddSeconds(-seconds));
    }

    /// <summary>
    /// The save key holding when the HP upgrade of Ship began; Elapse shifts this value.
    /// </summary>
    private static string HPStartKey { get { return SaveKeys.GetShip_SpecificationLevelUpgradeStartTimeKey(Ship, HP); } }

    private static object MarketTab()
    {
        // sCurrentTab is a private static field, so null is passed as the target. The boxed value
        // that comes back is compared with MarketTabs.Tab members.
        return typeof(MarketTabs).GetField("sCurrentTab", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    private static string TopPopupTitle()
    {
        Transform popups = PopupsManager.Instance.transform;
        // Takes the last child of the popups manager as the newest popup and reads the text of its
        // Title child. This throws if there are no popups or no Title child.
        return popups.GetChild(popups.childCount - 1).Find("Title").GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void SelectingShowsTheMatchingPanelsAndBackReturns()
    {
        EnterWorkshop();
        WorkShopSceneController controller = Find<WorkShopSceneController>();
        // On entry a specification (HP) is selected; choosing a weapon clears that selection, so
        // the two kinds of selection never both hold.
        Assert.NotNull(controller.GetCurrentSpecificationButton());
        SelectMainGun();
        Assert.Null(controller.GetCurrentSpecificationButton());
        Assert.Contains("TopText: MAIN GUNS", Run("texts"));
        // One option button per main gun option of the class (Turret9, Turret10).
        Assert.Equal(new[] { "Turret9", "Turret10" }, Engine.Objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<WorkShopWeaponOptionButton>()).Select(b => b.name).ToArray());
        SelectShells();
        Assert.Null(controller.GetCurrentWeaponButton());
        // The shells panel shows the count text with the first shell type's name on the next line
        // of the dump.
        Assert.Contains("ShellsCountText: 100\nARMOR-PIERCING", Run("texts"));
        // Escape backs out of the workshop and returns to the main menu.
        Run("key Escape", "frames 30");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EverySpecificationAndBothShellsOfABattleshipAreOfferedWithTheirPrices()
    {
        EnterWorkshop();
        // No warplanes or interceptors on this battleship: those two count buttons hide themselves.
        Assert.Equal(4, Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<WorkShopSpecificationButton>()));
        // The array holds pairs of title and price; button #i is checked against entries 2i and
        // 2i+1. For example, i = 1 gives offers[2] and offers[3], which are SPEED and 2 200.
        string[] offers = { "TopText: HP", "PriceText: 2 150", "TopText: SPEED", "PriceText: 2 200", "TopText: TURN", "PriceText: 3 950" };
        for (int i = 0; i < 3; i++)
        {
            string texts = Run("click WorkShopSceneController.OnSpecificationTriggered WorkShopSpecificationButton#" + i, "frames 3", "texts");
            Assert.Contains(offers[2 * i], texts);
            Assert.Contains(offers[2 * i + 1], texts);
        }
        // Every ship's radar has one level: it is offered at its maximum.
        Assert.Contains("TopText: RADAR", Run("click WorkShopSceneController.OnSpecificationTriggered WorkShopSpecificationButton#3", "frames 3", "texts"));
        // The maxed panel's Content child is active, so radar is shown with no upgrade to buy.
        Assert.True(Find<WorkShopMaxedButton>().transform.Find("Content").gameObject.activeSelf);
        Assert.Contains("ARMOR-PIERCING\nPriceText: 14 900", Run("click WorkShopSceneController.OnShellTriggered WorkShopShellButton", "frames 3", "texts"));
        Assert.Contains("HIGH-EXPLOSIVE\nPriceText: 20 500", Run("click WorkShopSceneController.OnShellTriggered WorkShopShellButton#1", "frames 3", "texts"));
        // After the main guns' bars, HP shows its one bar: the others are faded out, not on screen.
        Run("click WorkShopSceneController.OnWeaponTriggered WorkShopWeaponButton", "frames 3");
        string hp = Run("click WorkShopSceneController.OnSpecificationTriggered WorkShopSpecificationButton", "frames 3", "texts");
        // Assert.Single with a predicate needs exactly one line of the dump to start with
        // "TitleText: ".
        Assert.Single(hp.Split('\n'), line => line.StartsWith("TitleText: "));
        // Through the interceptors, which this battleship lacks, and back: HP's level markers are built again.
        WorkShopUpgradeInfo info = Find<WorkShopUpgradeInfo>();
        // The length of the private marker array is taken before the round trip, and the same
        // length is expected after it.
        int markers = Field<UnityEngine.UI.Image[]>(info, "mLevelImages").Length;
        Run("click WorkShopSceneController.OnWeaponTriggered WorkShopWeaponButton#3", "frames 3");
        Run("click WorkShopSceneController.OnSpecificationTriggered WorkShopSpecificationButton", "frames 3");
        Assert.Equal(markers, Field<UnityEngine.UI.Image[]>(info, "mLevelImages").Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachWeaponClassIsOfferedAndADestroyersTorpedoesShowTheirSpotsAndPrice()
    {
        // The ship is marked as purchased and set in use before entering, so the workshop is built
        // for Fletcher.
        Ships.SetPurchased("Fletcher", true);
        Ships.SetCurrentInUseShip("Fletcher");
        EnterWorkshop();
        // Where(b => b) relies on Unity's bool conversion to drop objects that have no
        // WorkShopWeaponButton.
        WorkShopWeaponButton[] buttons = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<WorkShopWeaponButton>()).Where(b => b).ToArray();
        // Two of Fletcher's secondary gun buttons carry classes 0 and 1.
        Assert.Equal(new[] { 0, 1 }, buttons.Where(b => b.GetWeaponType() == ShipWeaponType.SecondGun).Select(b => b.GetClass()));
        Run("click WorkShopSceneController.OnWeaponTriggered WorkShopWeaponButton#1", "frames 3");
        WorkShopWeaponButton torpedoes = Find<WorkShopSceneController>().GetCurrentWeaponButton();
        Assert.Equal(ShipWeaponType.Torpedo, torpedoes.GetWeaponType());
        // Reads the private count label of the torpedo button; "x2" is how many torpedo spots it
        // shows.
        Assert.Equal("x2", Field<UnityEngine.UI.Text>(torpedoes, "mWeaponsCount").text);
        string texts = Run("texts");
        Assert.Contains("TopText: TORPEDOES", texts);
        Assert.Contains("PriceText: 1 050", texts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UpgradingASpecificationPaysAndStartsItsTimer()
    {
        EnterWorkshop();
        Money.EarnDollars(10000);
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 3");
        // The HP level 1 price is paid: 10000 − 2150 leaves 7850.
        Assert.Equal(10000 - 2150, Money.Dollars());
        Assert.True(Ships.IsSpecificationLevelUpgradingChecked(Ship, HP));
        // Paying starts the timer but does not raise the level; the level stays 0 until the time
        // has passed.
        Assert.Equal(0, Ships.GetSpecificationLevelUnchecked(Ship, HP));
        Assert.Contains("TimerText: ", Run("texts"));
        // Another specification hides the timer's panel, and its text with it.
        Assert.DoesNotContain("TimerText", Run("click WorkShopSceneController.OnSpecificationTriggered WorkShopSpecificationButton#1", "frames 3", "texts"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheUpgradeEndsWhenItsTimeHasPassed()
    {
        EnterWorkshop();
        Money.EarnDollars(2150);
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 3");
        Assert.Equal(0, Money.Dollars());  // the whole balance may be spent
        // 59 of the 60 s are not enough, so the level must still be 0 after the frames run.
        Elapse(HPStartKey, 59);
        // A few frames are run so the workshop can check the shifted start time.
        Program.Frames(3);
        Assert.Equal(0, Ships.GetSpecificationLevelUnchecked(Ship, HP));
        Elapse(HPStartKey, 1);  // level 1 takes 60 s
        Program.Frames(3);
        Assert.Equal(1, Ships.GetSpecificationLevelUnchecked(Ship, HP));
        Assert.False(Ships.IsSpecificationLevelUpgradingUnchecked(Ship, HP));
    }

    [Fact]
    public void WithTooFewDollarsTheMarketOpensOnDollars()
    {
        EnterWorkshop();
        // This is one dollar short of the 2150 price, so the click opens the market and nothing is
        // charged.
        Money.EarnDollars(2149);
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Dollars, MarketTab());
        Assert.Equal(2149, Money.Dollars());
        Assert.False(Ships.IsSpecificationLevelUpgradingUnchecked(Ship, HP));
    }

    [Fact]
    public void UpgradingAWeaponOptionPaysAndStartsItsTimer()
    {
        EnterWorkshop();
        Money.EarnDollars(5000);
        SelectMainGun();
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 3");
        // The first main gun option (class 0, Turret9) costs 1870: 5000 − 1870 leaves 3130.
        Assert.Equal(5000 - 1870, Money.Dollars());
        Assert.True(Ships.IsWeaponClassOptionLevelUpgradingChecked(Ship, MainGun, 0, "Turret9"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SkippingAnUpgradeForGoldCompletesIt()
    {
        EnterWorkshop();
        Money.EarnDollars(2150);
        Money.EarnGold(10);
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 3", "click WorkShopUpgradingButton.OnTriggered", "frames 3");
        Assert.Equal(8, Money.Gold());  // level 1: 2 gold with the whole minute left
        Assert.Equal(1, Ships.GetSpecificationLevelUnchecked(Ship, HP));
        Assert.False(Ships.IsSpecificationLevelUpgradingUnchecked(Ship, HP));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SkipPriceFallsWithTimeLeftAndTooLittleGoldOpensTheMarket()
    {
        EnterWorkshop();
        Money.EarnDollars(2150);
        Money.EarnGold(1);
        Run("click WorkShopUpgradeButton.OnTriggered", "frames 3");
        // One gold is less than the 2 gold skip price with the full minute left, so the market
        // opens on the gold tab and nothing is spent.
        Run("click WorkShopUpgradingButton.OnTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Gold, MarketTab());
        Assert.Equal(1, Money.Gold());
        Assert.True(Ships.IsSpecificationLevelUpgradingChecked(Ship, HP));

        // Back from the market returns to the workshop with the upgrade still running.
        Run("click MarketSceneController.OnBackTriggered", "frames 30");
        Assert.Equal("WORK_SHOP_SCENE", Scene);
        Elapse(HPStartKey, 40);  // 20 of 60 s left: round(max(1, 2 * 1/3)) = 1
        // At the lower price the single gold is enough: the balance drops to 0 and HP reaches
        // level 1.
        Run("click WorkShopUpgradingButton.OnTriggered", "frames 3");
        Assert.Equal(0, Money.Gold());
        Assert.Equal(1, Ships.GetSpecificationLevelUnchecked(Ship, HP));
    }

    [Fact]
    public void BuyingAWeaponOptionPaysMarksItAndEquipsIt()
    {
        EnterWorkshop();
        Money.EarnDollars(20000);
        SelectMainGun();
        // Option button #1 is Turret10; it is selected first and then bought with the buy-forever
        // button.
        Run("click WorkShopWeaponOptionButton#1.OnTriggered", "frames 3", "click WorkShopBuyForeverButton.OnTriggered", "frames 3");
        // 20000 − 16500 leaves 3500, and the bought option is also equipped.
        Assert.Equal(20000 - 16500, Money.Dollars());
        Assert.True(Ships.GetWeaponClassOptionPurchased(Ship, MainGun, 0, "Turret10"));
        Assert.Equal("Turret10", Ships.GetWeaponClassOption(Ship, MainGun, 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithTooLittleMoneyTheOptionStaysLocked()
    {
        EnterWorkshop();
        // One dollar below the 16500 price.
        Money.EarnDollars(16499);
        SelectMainGun();
        Run("click WorkShopWeaponOptionButton#1.OnTriggered", "frames 3", "click WorkShopBuyForeverButton.OnTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Dollars, MarketTab());
        Assert.Equal(16499, Money.Dollars());
        Assert.False(Ships.GetWeaponClassOptionPurchased(Ship, MainGun, 0, "Turret10"));
        Assert.Equal("Turret9", Ships.GetWeaponClassOption(Ship, MainGun, 0));
    }

    [Fact]
    public void AnOptionIsPreviewedAndSavedOnlyWhenOwned()
    {
        EnterWorkshop();
        SelectMainGun();
        // The ship data's options object holds the option being previewed; it changes when an
        // option is clicked even though the saved choice does not.
        ShipWeaponClassOptions options = MenuShipController.Instance.GetCurrentShip().GetShipData().GetWeaponClassOptions(MainGun, 0);
        Run("click WorkShopWeaponOptionButton#1.OnTriggered", "frames 3");
        Assert.Equal("Turret10", options.GetCurrentOption().GetName());
        Assert.Equal("Turret9", Ships.GetWeaponClassOption(Ship, MainGun, 0));

        // Once Turret10 is marked as owned, clicking it again also writes it as the saved option.
        Ships.SetWeaponClassOptionPurchased(Ship, MainGun, 0, "Turret10", true);
        Run("click WorkShopWeaponOptionButton#1.OnTriggered", "frames 3");
        Assert.Equal("Turret10", Ships.GetWeaponClassOption(Ship, MainGun, 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyingShellsAddsAPackOf100()
    {
        EnterWorkshop();
        Money.EarnDollars(20000);
        SelectShells();
        Run("click WorkShopBuyShellsButton.OnTriggered", "frames 3");
        // One pack of 100 brings the count to 1600, so the ship starts with 1500 armor-piercing
        // shells.
        Assert.Equal(1600, GameData.Instance.GetShells().ShellsCount(Ship, ShellType.ArmorPiercing));
        // 100 shells at 149 each is 14900, the same as the shown price; 20000 − 14900 leaves 5100.
        Assert.Equal(20000 - 100 * 149, Money.Dollars());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoldPriceStockCapAndShortMoney()
    {
        EnterWorkshop();
        Shells shells = GameData.Instance.GetShells();
        Money.EarnGold(16);
        SelectShells();
        // Gold: ceil(100 * 149 * 0.0005) = 8.
        Run("click WorkShopBuyShellsButton#1.OnTriggered", "frames 3");
        Assert.Equal(8, Money.Gold());
        Assert.Equal(1600, shells.ShellsCount(Ship, ShellType.ArmorPiercing));

        // At 15000 one more pack is sold; above it none.
        shells.EarnShells(Ship, ShellType.ArmorPiercing, 15000 - 1600);
        // The first click sells one pack (15100 shells, 0 gold left).
        Run("click WorkShopBuyShellsButton#1.OnTriggered", "frames 3", "click WorkShopBuyShellsButton#1.OnTriggered", "frames 3");
        Assert.Equal(15100, shells.ShellsCount(Ship, ShellType.ArmorPiercing));
        Assert.Equal(0, Money.Gold());

        // Spending 1000 shells puts the stock below the cap, so only the lack of gold blocks the
        // next purchase and the market opens on the gold tab.
        shells.SpendShells(Ship, ShellType.ArmorPiercing, 1000);
        Run("click WorkShopBuyShellsButton#1.OnTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        Assert.Equal(MarketTabs.Tab.Gold, MarketTab());
        Assert.Equal(14100, shells.ShellsCount(Ship, ShellType.ArmorPiercing));
    }

    [Fact]
    public void MaxedAndUnavailablePopups()
    {
        // Writes the last level index, LevelsCount − 1, before entering, so the workshop reads HP
        // as already maxed.
        SavedData.Instance.SetInt(SaveKeys.GetShip_SpecificationLevelKey(Ship, HP),
            ShipsData.Instance.GetShipData(Ship).GetSpecification(HP).LevelsCount() - 1);
        EnterWorkshop();
        Program.Frames(2);
        // With HP maxed, the upgrade button's content is hidden and the maxed button's content is
        // shown instead.
        Assert.False(Find<WorkShopUpgradeButton>().transform.Find("Content").gameObject.activeSelf);
        Assert.True(Find<WorkShopMaxedButton>().transform.Find("Content").gameObject.activeSelf);
        Run("click WorkShopMaxedButton.OnTriggered", "frames 2");
        Assert.Equal("MAXIMUM LEVEL", TopPopupTitle());
        // Escape closes the maximum-level popup before the next click.
        Run("key Escape", "frames 2");

        // Royal Sovereign has no torpedoes.
        Run("click WorkShopSceneController.OnWeaponTriggered WorkShopWeaponButton#1", "frames 3");
        // Weapon button #1 on a ship without torpedoes shows the unavailable panel instead of
        // upgrade or buy controls.
        Assert.True(Find<WorkShopWeaponUnavailableButton>().transform.Find("Content").gameObject.activeSelf);
        Run("click WorkShopWeaponUnavailableButton.OnTriggered", "frames 2");
        Assert.Equal("WEAPON UNAVAILABLE", TopPopupTitle());
        Assert.Empty(Engine.Exceptions);
    }
}
