using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The data the jobs read: store prices, the German texts; Settings' links; the chest view's back key.</summary>
public class DataTests : GameTest
{
    private void OpenSettings()
    {
        StartToMainMenu();
        MySceneManager.PushScene(Scenes.SETTINGS_SCENE);
        RunUntil(() => Scene == "SETTINGS_SCENE", 300);
        Program.Frames(3);
    }

    // Every product that InAppManager sells has a store price, as its buy button reads it.
    [Fact]
    public void EveryProductHasAStorePrice()
    {
        StartToMainMenu();
        string[] products = typeof(InAppManager).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(ObscuredString)).Select(f => (string)(ObscuredString)f.GetValue(null)).ToArray();
        Assert.Equal(74, products.Length);
        Assert.Empty(products.Where(id => InAppManager.Instance.GetPrice(id) == ""));
    }

    // After German is chosen in Settings, the popups, the main menu and the workshop show German texts, and the
    // translation export writes a German value for every key.
    [Fact]
    public void GermanShowsGermanTextsAndHasEveryKey()
    {
        OpenSettings();
        Run("click SettingsSceneController.OnLanguageChanged de", "click SettingsSceneController.OnGPSTriggered", "frames 2");
        Assert.Contains("Message: DIE ANMELDUNG BEI GOOGLE PLAY GAMES IST FEHLGESCHLAGEN", Run("texts"));
        Run("click SettingsSceneController.OnBackTriggered");
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 300);
        string menu = Run("frames 3", "texts");
        Assert.Contains("SpeedValue: 29.0kn", menu);
        Assert.Contains("TurnValue: 36s", menu);
        Assert.Contains("TopText: TP", Run("click MainMenuSceneController.OnWorkShopTriggered", "frames 120", "texts"));

        new GameObject("TranslationExporter").AddComponent<TranslationExporter>();
        Program.Frames(1);
        int keys = File.ReadAllLines(Path.Combine(mDataPath, "trans_keys.txt")).Length;
        Assert.Equal(keys, File.ReadAllLines(Path.Combine(mDataPath, "trans_en.txt")).Length);
        Assert.Equal(keys, File.ReadAllLines(Path.Combine(mDataPath, "trans_de.txt")).Length);
        Assert.Empty(Engine.Exceptions);
    }

    // Settings' links open on the phone; here the link is printed.
    [Fact]
    public void ASettingsLinkPrintsItsUrl()
    {
        OpenSettings();
        Assert.Contains("OpenURL: http://www.examplestudio.example/privacypolicy/",
            Log(() => Run("click SettingsSceneController.OnPrivacyPolicyTriggered")));
    }

    // On Android, Escape closes the chest view (the first press closes the start's sign-in failure popup).
    [Fact]
    public void EscapeClosesTheChestView()
    {
        StartToMainMenu();
        MySceneManager.PushScene(Scenes.MARKET_SCENE);
        RunUntil(() => Scene == "MARKET_SCENE", 300);
        Run("frames 5", "key Escape", "click MarketTabs.OnChestsTriggered", "frames 2", "click ChestBonusSlider.OnTriggerClick", "frames 2");
        ChestViewWindow view = Find<ChestViewWindow>();
        Assert.True(view.gameObject.activeSelf);
        Run("key Escape");
        Assert.False(view.gameObject.activeSelf);
    }
}
