using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void StartGoesFromInitThroughLoadingToTheMainMenu()
    {
        Program.Start();
        Program.Frames(1);
        Assert.Equal("INIT_SCENE", Run("scene").Trim());
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Program.Frames(5);
        string texts = Run("texts");
        Assert.Contains("HMS ROYAL SOVEREIGN", texts);
        Run("click MainMenuSceneController.OnWorkShopTriggered", "frames 120");
        Assert.Equal("WORK_SHOP_SCENE", Run("scene").Trim());
    }

    // Until the expansion content (OBBCheck) loads, the init scene keeps polling and does not go on.
    [Fact]
    public void InitWaitsForTheObbContentBeforeLoading()
    {
        string root = Resources.Root;
        Resources.Root = mDataPath;
        Program.Start();
        Program.Frames(30);
        Assert.Equal("INIT_SCENE", Scene);
        Resources.Root = root;
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
    }

    // The first loading screen starts each service once, preloads the menu's ship and port, then loads the menu.
    [Fact]
    public void TheLoadingScreenStartsTheServicesAndPreloadsTheMenu()
    {
        string log = Log(() =>
        {
            Program.Start();
            RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        });
        Assert.Empty(Engine.Exceptions);
        Assert.DoesNotContain("asset_null", log);
        string[] names = Engine.Objects.Select(o => o.name).ToArray();
        foreach (string service in new[] { "HackChecker", "SavedData", "InAppManager", "AdsManager", "FPSCalculator",
            "SocialBridge", "GPSManager", "PopupsManager", "LoadingScreenAssetsHolder" })
        {
            Assert.Equal(1, names.Count(n => n == service));
        }
        Assert.True(InAppManager.Instance.IsInited());
        Assert.True(File.Exists(Path.Combine(FenneRoNative.GetDirectory("storage"), "rtti_routines.dat")));
    }

    // Offline the store page cannot be read: the version stays unknown and no update is offered.
    [Fact]
    public void OfflineTheStoreVersionIsUnknownAndNoUpdateIsOffered()
    {
        string log = Log(StartToMainMenu);
        Assert.Contains("Analytics event: cant_get_app_ver", log);
        Assert.Null(LoadingScreenSceneController.sStoreVersionName);
        Assert.DoesNotContain(Text("NewVersionPopupTitle"), Run("texts"));
    }

    // A store version other than the app's shows the update popup on the first menu entry; OK opens the store.
    [Fact]
    public void AnotherStoreVersionShowsTheUpdatePopup()
    {
        Program.Start();
        RunUntil(() => Scene == "LOADING_SCREEN_SCENE", 300);
        LoadingScreenSceneController.sStoreVersionName = "9.9";
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Program.Frames(5);
        Assert.Contains(Text("NewVersionPopupMessage"), Run("texts"));
        PressPopupButton(Text("NewVersionPopupTitle"), "OkButton");
        Assert.StartsWith("market://details?id=", Application.LastOpenedURL);
    }

    private static void PressPopupButton(string title, string button)
    {
        UnityEngine.UI.Text titleText = Engine.Objects.SelectMany(o => o.GetComponents<UnityEngine.UI.Text>())
            .First(t => t.gameObject.name == "Title" && t.text == title);
        titleText.transform.parent.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    // Each launch counts one session, however often the loading screen comes back.
    [Fact]
    public void EachLaunchCountsOneSession()
    {
        PlayerPrefs.SetInt(SaveKeys.GetSessionsCountKey(), 3);
        StartToMainMenu();
        Assert.Equal(4, PlayerPrefs.GetInt(SaveKeys.GetSessionsCountKey()));
        MySceneManager.InstantPushScene(Scenes.LOADING_SCREEN_SCENE);
        Program.Frames(1);
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Assert.Equal(4, PlayerPrefs.GetInt(SaveKeys.GetSessionsCountKey()));
    }

    // The attribution SDK's receipt callback reports the purchase with the store's price for the product.
    [Fact]
    public void AValidatedReceiptIsReportedWithTheStorePrice()
    {
        StartToMainMenu();
        AppsFlyerTrackerCallbacks.Init();
        AppsFlyerTrackerCallbacks callbacks = Find<AppsFlyerTrackerCallbacks>();
        string log = Log(() =>
        {
            callbacks.didFinishValidateReceipt("{\"product_id\":\"gold_package_1\"}");
            callbacks.didFinishValidateReceipt("{\"product_id\":\"unknown\"}");
        });
        Assert.Contains("AppsFlyer event: af_purchase {af_product=gold_package_1, af_currency=USD, af_revenue=0.99, af_quantity=1}", log);
        Assert.Contains("AppsFlyer event: af_purchase {af_product=unknown, af_currency=, af_revenue=-1, af_quantity=1}", log);
    }

    // Scheduling a notification does nothing but keep the manager, which the first run's daily reward made.
    [Fact]
    public void NotificationsScheduleNothing()
    {
        StartToMainMenu();
        LocalNotificationsManager manager = Find<LocalNotificationsManager>();
        Assert.NotNull(manager);
        string log = Log(() => manager.RegisterFreeGoldAvailableNotification(60));
        Assert.Equal(string.Empty, log);
        Run("click MainMenuSceneController.OnWorkShopTriggered", "frames 60");
        Assert.Same(manager, Find<LocalNotificationsManager>());
    }

    // After a battle the menu asks for a skippable ad: none is ready, so none plays (first session: not even asked).
    [Fact]
    public void NoAdIsEverShown()
    {
        MainMenuSceneController.sNeedToShowAds = true;
        string log = Log(StartToMainMenu);
        Assert.Contains("Analytics event: skipable_ads_session", log);
        Assert.False(MainMenuSceneController.sNeedToShowAds);

        PlayerPrefs.SetInt(SaveKeys.GetSessionsCountKey(), 2);
        bool rewarded = false;
        log = Log(() =>
        {
            AdsManager.Instance.ShowSkipable();
            Assert.False(AdsManager.Instance.ShowRewarded(() => rewarded = true));
        });
        Assert.Contains("Analytics event: no_skipable_ads", log);
        Assert.Contains("Analytics event: no_rewarding_ads", log);
        Assert.False(rewarded);
        Assert.False(AdsManager.Instance.IsPlayingRewardingAds());
    }

    // With ads disabled (bought) the menu does not ask for one.
    [Fact]
    public void NoAdIsAskedForWhenAdsAreDisabled()
    {
        Program.Start();
        RunUntil(() => Scene == "LOADING_SCREEN_SCENE", 300);
        SavedData.Instance.SetBool(SaveKeys.GetAdsDisabledKey(), true);
        MainMenuSceneController.sNeedToShowAds = true;
        string log = Log(() => RunUntil(() => Scene == "MAIN_MENU_SCENE", 900));
        log += Log(() => Program.Frames(5));
        Assert.DoesNotContain("skipable_ads", log);
        Assert.True(MainMenuSceneController.sNeedToShowAds);
    }

    // Escape on the menu offers to quit; the popup's Yes, pressed as a tap does (its listener is set in code), stops the host.
    [Fact]
    public void EscapeThenPressingYesQuits()
    {
        StartToMainMenu();
        ClosePopups();
        Assert.Contains(Text("ExitGameMessage"), Run("key Escape", "frames 2", "texts"));
        Assert.False(Program.Run("press YesButton", TextWriter.Null));
        Assert.True(Engine.QuitRequested);
    }

    // A click reaches what a tap reaches: the scene and its popups, not the services kept across scenes, so it
    // grants no product and no gold.
    [Fact]
    public void ClickDoesNotReachTheServicesKeptAcrossScenes()
    {
        StartToMainMenu();
        int gold = Money.Gold();
        Assert.Equal("No active InAppManager in the scene",
            Assert.Throws<InvalidOperationException>(() => Run("click InAppManager.HandleProduct gold_package_5 False")).Message);
        Assert.Equal("No active SavedData in the scene",
            Assert.Throws<InvalidOperationException>(() => Run("click SavedData.SetInt GoldEarned 100000")).Message);
        Assert.Equal(gold, Money.Gold());
    }

    // A handler that is not a public method of the component, as no button could call it, is reported by its name.
    [Fact]
    public void AMissingOrPrivateHandlerIsReportedByName()
    {
        StartToMainMenu();
        Assert.Equal("No method OnX on MainMenuSceneController",
            Assert.Throws<InvalidOperationException>(() => Run("click MainMenuSceneController.OnX")).Message);
        Assert.Equal("No method Update on MainMenuSceneController",
            Assert.Throws<InvalidOperationException>(() => Run("click MainMenuSceneController.Update")).Message);
    }
}
