/*
 * Drives the main menu through the host and checks what the player would see. Each test first
 * writes saved state (purchased ships, durability, shells, offer flags, session count), then
 * enters the menu, because the menu reads that state on entry. Handlers are then invoked with Run
 * "click" and "key" commands, followed by enough frames for fades and popups to settle. Results
 * are read from the scene name, the "texts" dump, the PopupsManager's children and the money
 * balances. TopPopup and Press treat the PopupsManager's last child as the popup on top.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Main menu jobs as the host builds MAIN_MENU_SCENE.</summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// The ship a new game has in use; the tests below use it as their reference for HP, durability
    /// and shells.
    /// </summary>
    private const string Ship = "RoyalSovereign";

    /// <summary>
    /// Shared singleton, so changes made before StartToMainMenu are what the menu shows on entry.
    /// </summary>
    private static PlayerShipsState Ships { get { return PlayerShipsState.Instance; } }

    /// <summary>Starts to the menu and closes the popups shown on entry (the failed sign-in).</summary>
    private void StartAndDismiss()
    {
        // Entering the menu shows popups (the failed sign-in), so tests that press menu buttons
        // clear them first.
        StartToMainMenu();
        ClosePopups();
    }

    /// <summary>
    /// Returns null when no popup is open; otherwise the last sibling under PopupsManager is taken
    /// as the topmost popup.
    /// </summary>
    private static string TopPopup()
    {
        Transform popups = PopupsManager.Instance.transform;
        return popups.childCount == 0 ? null : popups.GetChild(popups.childCount - 1).name;
    }

    /// <summary>
    /// Invokes the button's onClick directly, as a tap would, then runs 3 frames so the popup's
    /// handler can take effect. It expects a popup to be open with a child of that exact name.
    /// </summary>
    private static void Press(string button)
    {
        Transform popups = PopupsManager.Instance.transform;
        popups.GetChild(popups.childCount - 1).Find(button).GetComponent<Button>().onClick.Invoke();
        Program.Frames(3);
    }

    [Fact]
    public void EnteringTheMenuShowsTheShipInUse()
    {
        StartToMainMenu();
        // 30 frames let the ship model and the info panel fill in before the text dump is read.
        Program.Frames(30);
        Assert.Equal(Ship, MenuShipController.Instance.GetCurrentShip().GetName());
        string texts = Run("texts");
        Assert.Contains("ShipNameText: HMS ROYAL SOVEREIGN", texts);
        Assert.Contains("HPValue: 112 500", texts);
        Assert.Contains("DurabilityPercentsText: 100%", texts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ArrowsStepToTheNextAcquiredShipAndSaveIt()
    {
        // Texas must be marked purchased before entering, since the chooser only steps through
        // acquired ships.
        Ships.SetPurchased("Texas", true);
        StartAndDismiss();
        Run("click MainMenuShipChooser.OnRightShipTriggered", "frames 3");
        Assert.Equal("Texas", Ships.GetCurrentInUseShip());
        Assert.Equal("Texas", MenuShipController.Instance.GetCurrentShip().GetName());
        // No acquired ship lies right of Texas: the right arrow hides; the left one goes back.
        Assert.False(Field<GameObject>(Find<MainMenuShipChooser>(), "mRightButton").activeSelf);
        Run("click MainMenuShipChooser.OnLeftShipTriggered", "frames 3");
        Assert.Equal(Ship, Ships.GetCurrentInUseShip());
        Assert.Contains("HMS ROYAL SOVEREIGN", Run("texts"));
    }

    [Fact]
    public void ShipInfoShowsStarsFlagBuffAndDurability()
    {
        // The English flag adds 13 500 HP, as the HP assertion below checks. Durability 40 makes
        // the restore popup useful.
        Ships.SetCustomizeClassOption(Ship, ShipCustomizationType.Flags, "English");
        Ships.SetDurability(Ship, 40);
        StartAndDismiss();
        Program.Frames(40);
        string texts = Run("texts");
        Assert.Contains("HPValue: 126 000", texts);  // 112 500 + the English flag's 13 500
        Assert.Contains("DurabilityPercentsText: 40%", texts);
        Transform stars = Field<Transform>(Find<MainMenuShipInfo>(), "mShipStars");
        // Counts which of the first five star slots are active; that count must equal the ship's
        // star rating in ShipsData.
        int shown = Enumerable.Range(0, 5).Count(i => stars.GetChild(i).gameObject.activeSelf);
        Assert.Equal(ShipsData.Instance.GetShipData(Ship).GetStarsCount(), shown);
        Run("click MainMenuShipInfo.OnTriggered", "frames 2");
        Assert.Equal("RestoreDurabilityPopup", TopPopup());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RestoringDurabilitySpendsGoldAndClosesThePopup()
    {
        Ships.SetDurability(Ship, 40);
        StartAndDismiss();
        Money.EarnGold(100);
        // The 60 frames cover the purchase and the popup closing, so the balance, durability and
        // popup count can all be read afterwards.
        Run("click MainMenuShipInfo.OnTriggered", "frames 2", "click RestoreDurabilityPopupController.OnRestoreTriggered", "frames 60");
        Assert.Equal(82, Money.Gold());  // round(30 - 40 / 3.33) = 18
        Assert.Equal(100, Ships.GetDurability(Ship));
        Assert.Equal(0, PopupsManager.Instance.ActivePopups());
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Each row follows the same formula as the comment above: durability 10 gives round(30 -
    /// 3.003) = 27, and durability 99 gives round(30 - 29.73) = 0. Earning exactly 30 gold covers
    /// the dearest case, so no row is refused.
    /// </summary>
    [Theory]
    [InlineData(0, 30)]
    [InlineData(10, 27)]
    [InlineData(99, 0)]
    public void RestorePriceFallsWithDurability(int durability, int price)
    {
        Ships.SetDurability(Ship, durability);
        StartAndDismiss();
        Money.EarnGold(30);
        Run("click MainMenuShipInfo.OnTriggered", "frames 2", "click RestoreDurabilityPopupController.OnRestoreTriggered", "frames 2");
        Assert.Equal(30 - price, Money.Gold());
    }

    /// <summary>
    /// At durability 10 the price is 27, so 26 gold is one short. The restore is refused, and the
    /// player is sent to the market.
    /// </summary>
    [Fact]
    public void WithTooLittleGoldTheMarketOpensOnGoldAndNothingIsRestored()
    {
        Ships.SetDurability(Ship, 10);
        StartAndDismiss();
        Money.EarnGold(26);
        Run("click MainMenuShipInfo.OnTriggered", "frames 2", "click RestoreDurabilityPopupController.OnRestoreTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        // The market's current tab is a private static field, so it is read by reflection.
        Assert.Equal(MarketTabs.Tab.Gold, typeof(MarketTabs).GetField("sCurrentTab", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        Assert.Equal(26, Money.Gold());
        Assert.Equal(10, Ships.GetDurability(Ship));
    }

    /// <summary>
    /// No scene is started here. GetDurability works the restore out from the saved last-change
    /// time, so backdating that time by 3.1 hours is enough.
    /// </summary>
    [Fact]
    public void DurabilityRestoresItselfThreeHoursAfterTheLastChange()
    {
        Ships.SetDurability(Ship, 10);
        Assert.True(Ships.GetTimeToAutoRestoreDurability(Ship) > TimeSpan.FromHours(2.9));
        SavedData.Instance.SetDateTime(SaveKeys.GetShip_DurabilityLastChangedTimeKey(Ship), DateTime.Now.AddHours(-3.1));
        Assert.Equal(100, Ships.GetDurability(Ship));
    }

    /// <summary>
    /// A new game has full durability and a stock of shells, so neither check stops the battle.
    /// </summary>
    [Fact]
    public void BattleWithDurabilityAndShellsGoesToTheWaitingRoom()
    {
        StartAndDismiss();
        Run("click MainMenuSceneController.OnBattleTriggered", "frames 30");
        Assert.Equal("WAITING_ROOM", Scene);
    }

    [Fact]
    public void BattleChecksDurabilityThenShells()
    {
        // 24 is refused and 25 is accepted below, so the limit lies between them. Escape closes
        // the restore popup before the next step.
        Ships.SetDurability(Ship, 24);
        StartAndDismiss();
        Run("click MainMenuSceneController.OnBattleTriggered", "frames 2");
        Assert.Equal("RestoreDurabilityPopup", TopPopup());
        Run("key Escape", "frames 2");

        // No shells at all: an OK popup that leads to the workshop.
        Ships.SetDurability(Ship, 25);
        Shells shells = GameData.Instance.GetShells();
        // Spends each type's current count so that every shell type reaches zero.
        foreach (ShellType type in ShellTypeMethods.GetAllShellTypes())
        {
            shells.SpendShells(Ship, type, shells.ShellsCount(Ship, type));
        }
        Run("click MainMenuSceneController.OnBattleTriggered", "frames 2");
        Assert.Equal("DefaultOkNotification", TopPopup());
        Press("OkButton");
        Program.Frames(30);
        Assert.Equal("WORK_SHOP_SCENE", Scene);

        // 50 of one type at most: the few-shells question; No still goes to battle.
        Run("key Escape", "frames 30");
        shells.EarnShells(Ship, ShellType.ArmorPiercing, 30);
        shells.EarnShells(Ship, ShellType.HiExplosive, 50);
        Run("click MainMenuSceneController.OnBattleTriggered", "frames 2");
        Assert.Equal("DefaultYesNoCloseNotification", TopPopup());
        Press("NoButton");
        Program.Frames(30);
        Assert.Equal("WAITING_ROOM", Scene);
    }

    [Fact]
    public void ChangingThePortSavesItAndSwapsTheBackdrop()
    {
        StartAndDismiss();
        // One click on the port button picks Italy. The text is upper-cased before matching, so
        // the port name's case in the UI does not matter.
        Run("click MainMenuSceneController.OnPortChangerTriggered", "frames 2", "click PortChangerButton.OnTriggered", "frames 2");
        Assert.Equal(Port.Italy, GameData.Instance.GetPortsManager().GetCurrentPort());
        Assert.Contains("ITALY", Run("texts").ToUpper());
        Run("click PortChangerPopupController.OnCloseTriggered", "frames 2");
        Assert.Equal(0, PopupsManager.Instance.ActivePopups());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelUpRewardIsPaidOnce()
    {
        // Earning the rank for level 3 before entering makes the menu show the level-up once and
        // save 3 as the last level shown.
        PlayerData player = GameData.Instance.GetPlayerData();
        player.EarnRank(player.GetLevelRank(3));
        StartToMainMenu();
        Assert.NotNull(LevelUpController.Instance);
        Assert.Equal(3, SavedData.Instance.GetInt(SaveKeys.GetLastLevelUpShowedKey()));
        // Two clicks in a row test that the reward is paid only once.
        Run("click LevelUpController.OnTriggered", "click LevelUpController.OnTriggered", "frames 30");
        Assert.Equal(70711, Money.Dollars());  // round(50000 * sqrt(2))
        // Assert.False relies on the Unity object's bool conversion, which is false once the
        // controller is destroyed or null.
        Assert.False(LevelUpController.Instance);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The second launch: the first one's sign-in failed, so no sign-in is tried now.</summary>
    private static void SecondSession()
    {
        // Launching adds one to this count (StartupTests checks 3 becoming 4), so the run counts
        // as session 2, an even one.
        PlayerPrefs.SetInt(SaveKeys.GetSessionsCountKey(), 1);
        SavedData.Instance.SetBool(SaveKeys.GetLastGPSConnectionResultKey(), false);
    }

    [Fact]
    public void OnAnEvenSessionTheFirstEnabledOfferShows()
    {
        SecondSession();
        StartToMainMenu();
        // Searches every child of PopupsManager, not only the top one, since other popups may open
        // after the offer.
        Assert.Contains(PopupsManager.Instance.transform.Cast<Transform>(), t => t.name == "BeginnerOffer");
    }

    [Fact]
    public void OfferChainKeepsOneTierEnabled()
    {
        SecondSession();
        SavedData.Instance.SetBool(SaveKeys.GetBeginnerOfferDisabledKey(), true);
        StartToMainMenu();
        // With the beginner offer disabled, entering the menu turns on the captain tier.
        Assert.True(SavedData.Instance.GetBool(SaveKeys.GetCaptainOfferEnabledKey(), false));

        // Once every lower tier is spent, the supreme commander offer is the one left on.
        SavedData.Instance.SetBool(SaveKeys.GetCaptainOfferEnabledKey(), false);
        SavedData.Instance.SetBool(SaveKeys.GetAdmiralOfferEnabledKey(), false);
        SavedData.Instance.SetBool(SaveKeys.GetFleetAdmiralOfferEnabledKey(), false);
        // Loads the menu directly, so the offer chain runs again on the flags just written.
        SceneLoad("MAIN_MENU_SCENE");
        Assert.True(SavedData.Instance.GetBool(SaveKeys.GetSupremeCommanderOfferEnabledKey(), false));
        // The default is true, so this only passes if the captain flag was stored as false.
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetCaptainOfferEnabledKey(), true));
    }

    /// <summary>
    /// Loads through SceneManager without the game's scene push or fade. The 3 frames let the new
    /// scene's start-up code run.
    /// </summary>
    private static void SceneLoad(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Program.Frames(3);
    }

    [Fact]
    public void PackagePurchaseIsRefusedAndGrantsNothing()
    {
        StartAndDismiss();
        // After 61 frames the banner shows its price, as the inline comment notes.
        Assert.Contains("NewPrice: $2.99", Run("frames 61", "texts"));  // the banner shows the store's price
        // The store is made to answer that the purchase was paid, yet the checks below expect no
        // gold, dollars, ship, offer flag or ad flag to change.
        AndroidInAppPurchaseManager.TestAnswersPaid = true;
        Run("click MainMenuBeginnerOffer.OnTriggered", "frames 2");
        Assert.Equal("BeginnersPackagePopup", TopPopup());
        Run("click BeginnersPackagePopupController.OnBuyTriggered", "frames 60");
        Assert.Equal(0, Money.Gold());
        Assert.Equal(0, Money.Dollars());
        Assert.False(Ships.IsPurchased(BeginnersPackagePopupController.cShip));
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetBeginnerOfferDisabledKey(), false));
        Assert.False(SavedData.Instance.GetBool(SaveKeys.GetAdsDisabledKey(), false));
    }

    [Fact]
    public void MenuButtonsPushTheirScenes()
    {
        StartAndDismiss();
        // A double tap pushes the workshop once (the scene fades first), so Back returns to the menu.
        Run("click MainMenuSceneController.OnWorkShopTriggered", "click MainMenuSceneController.OnWorkShopTriggered", "frames 30");
        Assert.Equal("WORK_SHOP_SCENE", Scene);
        Run("click WorkShopSceneController.OnBackTriggered", "frames 30");
        Assert.Equal("MAIN_MENU_SCENE", Scene);
        Run("click MainMenuSceneController.OnStoreTriggered", "frames 30");
        Assert.Equal("STORE_SCENE", Scene);
        Run("click StoreSceneController.OnBackTriggered", "frames 30", "click MainMenuSceneController.OnCustomizeTriggered", "frames 30");
        Assert.Equal("CUSTOMIZE_SCENE", Scene);
        Run("click CustomizeSceneController.OnBackTriggered", "frames 30", "click MainMenuSceneController.OnMarketTriggered", "frames 30");
        Assert.Equal("MARKET_SCENE", Scene);
        // A fade started from another fade's callback runs to its end and calls its own callback.
        bool faded = false;
        SceneFade.Instance.FadeIn(() => SceneFade.Instance.FadeOut(() => faded = true));
        Program.Frames(30);
        Assert.True(faded);
    }

    [Fact]
    public void WorkshopButtonShowsARunningUpgrade()
    {
        StartAndDismiss();
        // Only fields of the button are read, so its state must come from its own updates during
        // the 62-frame waits.
        MainMenuWorkShopButton button = Find<MainMenuWorkShopButton>();
        Program.Frames(62);
        Assert.False(Field<GameObject>(button, "mUpgradingText").activeSelf);
        // Starts an upgrade of the secondary gun option; after the next wait the button must show
        // the text and the indicator.
        Ships.UpgradeWeaponClassOptionLevel(Ship, ShipWeaponType.SecondGun, 2, "Turret89");
        Program.Frames(62);
        Assert.True(Field<GameObject>(button, "mUpgradingText").activeSelf);
        Assert.True(Field<GameObject>(button, "mUpgradingIndicator").activeSelf);
    }

    [Fact]
    public void EscapeAsksToQuitAndYesQuits()
    {
        StartAndDismiss();
        Run("key Escape", "frames 2");
        Assert.Equal("DefaultYesNoCloseNotification", TopPopup());
        // Escape with a popup open answers the popup, and does not ask again.
        Run("key Escape", "frames 2");
        Assert.Equal(0, PopupsManager.Instance.ActivePopups());
        Assert.False(Engine.QuitRequested);
        // A third Escape brings the quit question back, and Yes then asks the host to quit.
        Run("key Escape", "frames 2");
        Press("YesButton");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void iOSMusicButtonShowsItsPopup()
    {
        StartAndDismiss();
        // The popup count is compared before and after the click, so popups already open do not
        // affect the check.
        int before = PopupsManager.Instance.transform.childCount;
        Run("click iOSMusicButton.OnTiggered", "frames 2");
        Assert.Equal(before + 1, PopupsManager.Instance.transform.childCount);
        Assert.Equal("miOSMusicPopupController", TopPopup());
    }
}
