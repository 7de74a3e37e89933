/*
 * Drives the settings scene through the command interface. Each test reaches the main menu, clicks
 * the settings handler and waits for SETTINGS_SCENE, then changes controls by setting a private UI
 * field's value or by invoking a control's setter with a click command. Results are read from the
 * GameData settings, engine globals such as quality level and fog, and the printed texts, and
 * every test ends with no engine exceptions. One test restarts the program to check that the
 * choices persisted.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.StandIn;
using Xunit;

/// <summary>Settings, opened by the main menu's settings button.</summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// The 60 frames let the click's transition begin, the wait then allows up to 300 frames for
    /// the scene, and three more frames let the controller set up its controls before it is found.
    /// </summary>
    private SettingsSceneController OpenSettings()
    {
        StartToMainMenu();
        Run("click MainMenuSceneController.OnSettingsTriggered", "frames 60");
        RunUntil(() => Scene == "SETTINGS_SCENE", 300);
        Program.Frames(3);
        return Find<SettingsSceneController>();
    }

    /// <summary>
    /// Read from GameData on each access, so after Restart it returns the reloaded settings.
    /// </summary>
    private static Settings Settings { get { return GameData.Instance.GetSettings(); } }

    [Fact]
    public void SlidersAreSavedWithTheirPercentText()
    {
        SettingsSceneController settings = OpenSettings();
        // Setting a Slider's value raises its change event, so the handler saves the value and
        // updates its label with no click.
        Field<Slider>(settings, "mSoundsVolume").value = 0.3f;
        Field<Slider>(settings, "mSensitivity").value = 0.5f;
        string texts = Run("frames 1", "texts");
        Assert.Contains("SoundsVolumeText: 30%", texts);
        // A slider at 0.5 gives a sensitivity of 1.10, while a volume of 0.3 is shown directly as
        // 30%.
        Assert.Contains("SensitivityText: 1.10", texts);
        Assert.Equal(0.3f, Settings.CurrentSFXVolume(), 3);
        Assert.Equal(1.1f, Settings.CurrentSensitivity(), 3);
        Assert.Empty(Engine.Exceptions);
    }

    // Each control hands its change to its handler, as the scene wires it: the choice is saved, applied, and shown
    // again after a restart.
    [Fact]
    public void GraphicsAndControlOptionsAreSavedAndApplied()
    {
        OpenSettings();
        // Dropdowns are addressed by their order in the scene, 0 to 4, and each set_value fires
        // the change handler as a user's pick would.
        Run("click Dropdown#0.set_value 0", "click Dropdown#1.set_value 0", "click Dropdown#2.set_value 1",
            "click Dropdown#3.set_value 1", "click Dropdown#4.set_value 0", "click Toggle#0.set_isOn False", "frames 2");
        Assert.Equal(GraphicsLevel.Low, Settings.CurrentGraphicsLevel());
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(WaterQuality.Low, Settings.CurrentWaterQuality());
        Assert.Equal(Reflections.Disabled, Settings.CurrentReflections());
        Assert.Equal(PostProcessing.Disabled, Settings.CurrentPostProcessing());
        Assert.Equal(ControlType.Accelerometer, Settings.CurrentControlType());
        Assert.False(RenderSettings.fog);
        // The five dropdown captions in scene order; removing \r from the texts makes the match
        // independent of line endings.
        string captions = "Label: LOW\nLabel: LOW\nLabel: DISABLED\nLabel: DISABLED\nLabel: ACCELEROMETER\n";
        Assert.Contains(captions, Run("texts").Replace("\r", ""));
        // Escape leaves settings before Restart, so the second OpenSettings shows the captions and
        // the fog toggle as read back from saved settings.
        Run("key Escape", "frames 60");
        Restart();
        SettingsSceneController settings = OpenSettings();
        Assert.Contains(captions, Run("texts").Replace("\r", ""));
        Assert.False(Field<Toggle>(settings, "mFogEnabled").isOn);
        // Index 2 on the second dropdown gives MAX, so the caption follows the chosen index.
        Run("click Dropdown#1.set_value 2", "frames 1");
        Assert.Contains("Label: MAX", Run("texts"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALanguageChangeIsSavedAndShownInTheTexts()
    {
        SettingsSceneController settings = OpenSettings();
        Assert.Contains("GPSStateText: CONNECT", Run("texts"));
        // The language handler takes the language code as its argument; German retranslates both
        // the sign-in state and the dropdown captions.
        Run("click SettingsSceneController.OnLanguageChanged de", "frames 1");
        Assert.Equal(Language.DE, Settings.CurrentLanguage());
        Assert.Contains("GPSStateText: VERBINDEN", Run("texts"));
        Assert.Equal("MAXIMAL", Field<Dropdown>(settings, "mGraphicsLevel").captionText.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SignInFailsWithoutAnAccountAndTheOtherButtonsChangeNothing()
    {
        SettingsSceneController settings = OpenSettings();
        Assert.False(Field<GameObject>(settings, "mRestorePurchaseButton").activeSelf);
        // Popups are counted first so that any already open are allowed for; exactly one more
        // means the failure popup.
        int popups = PopupsManager.Instance.ActivePopups();
        Run("click SettingsSceneController.OnGPSTriggered", "frames 2");
        Assert.False(SocialBridge.Instance.IsConnected());
        Assert.Equal(popups + 1, PopupsManager.Instance.ActivePopups());
        Assert.Contains("GPSStateText: CONNECT", Run("texts"));
        // Each handler is clicked only to show that it raises nothing and grants no gold; restore
        // purchases is clicked even though its button is hidden.
        Run("click SettingsSceneController.OnRateUsTriggered", "click SettingsSceneController.OnPrivacyPolicyTriggered",
            "click SettingsSceneController.OnFacebookTriggered", "click SettingsSceneController.OnVKTriggered",
            "click SettingsSceneController.OnRestorePurchasesTriggered", "click SettingsSceneController.OnSupportTriggered", "frames 1");
        Assert.Equal(0, Money.Gold());
        Run("click SettingsSceneController.OnBackTriggered");
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 300);
        Assert.Empty(Engine.Exceptions);
    }
}
