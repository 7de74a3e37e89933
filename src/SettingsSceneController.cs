/*
 * Drives the settings screen. Start loads the menu scene content and fills every control from
 * saved settings through UpdateUI. Update polls the three sliders each frame and writes a setting
 * back only when its slider value differs from the last one seen. Dropdown and toggle handlers
 * write their setting immediately. Update also refreshes the connect/disconnect label whenever
 * SocialBridge's state flips, and leaves the scene on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SettingsSceneController : MonoBehaviour
{

    // Sound settings
    [SerializeField] private Slider   mSoundsVolume;
    [SerializeField] private Text     mSoundsVolumeText;
    [SerializeField] private Slider   mMusicVolume;
    [SerializeField] private Text     mMusicVolumeText;


    // Controls settings
    [SerializeField] private Slider   mSensitivity;
    [SerializeField] private Text     mSensitivityText;
    [SerializeField] private Dropdown mGraphicsLevel;
    [SerializeField] private Dropdown mWaterQuality;
    [SerializeField] private Dropdown mReflections;
    [SerializeField] private Dropdown mPostProcessing;

    [SerializeField] private Toggle   mFogEnabled;

    [SerializeField] private Dropdown mControlType;


    // Connect to GPS
    [SerializeField] private Text     mGPSStateText;


    [SerializeField] private GameObject mConnectButton;
    [SerializeField] private GameObject mRestorePurchaseButton;


    /// <summary>
    /// Starting at -1 makes the first Update treat each slider as changed, unless a slider is
    /// already at -1. That fills their labels and writes the values back once.
    /// </summary>
    private float   mLastSoundsVolume = -1;
    private float   mLastMusicVolume = -1;
    private float   mLastSensitivity    = -1;

    /// <summary>
    /// Only used to force the connection label to be set on the very first frame.
    /// </summary>
    private int     mFramesElapsed;
    private bool    mLastGPSSTate;


    void Start()
    {
        MenuEvironmentContent.Load();
        MenuShipController.Instance.InstantiateCurrentInUseShip();

        this.UpdateUI();

        this.mConnectButton.SetActive(true);
        this.mRestorePurchaseButton.SetActive(false);
    }

    void Update()
    {
        // Sounds
        if (this.mSoundsVolume.value != this.mLastSoundsVolume)
        {
            this.mLastSoundsVolume = this.mSoundsVolume.value;
            // The label shows the value as a rounded percentage, for example 0.42 becomes "42%".
            this.mSoundsVolumeText.text = Mathf.RoundToInt(this.mLastSoundsVolume * 100f) + "%";
            GameData.Instance.GetSettings().SetSFXVolume(this.mLastSoundsVolume);
        }

        if (this.mMusicVolume.value != this.mLastMusicVolume)
        {
            this.mLastMusicVolume = this.mMusicVolume.value;
            this.mMusicVolumeText.text = Mathf.RoundToInt(this.mLastMusicVolume * 100f) + "%";
            GameData.Instance.GetSettings().SetBGMVolume(this.mLastMusicVolume);
        }


        if (this.mSensitivity.value != this.mLastSensitivity)
        {
            this.mLastSensitivity = this.mSensitivity.value;

            // Maps the slider's 0..1 range onto a sensitivity of 0.2..2.0. For example, slider 0.5
            // gives 1.1, shown as "1.10" by the two-decimal format.
            float value = 0.2f + this.mSensitivity.value * 1.8f;
            this.mSensitivityText.text = string.Format("{0,0:N2}", value);
            GameData.Instance.GetSettings().SetSensitivity(value);
        }


        // The connection is queried each frame, but the label is rewritten only on the first frame
        // or when the state changes.
        if (this.mFramesElapsed == 0 || this.mLastGPSSTate != SocialBridge.Instance.IsConnected())
        {
            this.mLastGPSSTate = SocialBridge.Instance.IsConnected();

            if (this.mLastGPSSTate == true)
            {
                this.mGPSStateText.text = LanguageManager.Instance.GetTextValue("Disconnect").ToUpper(); 
            }
            else
            {
                this.mGPSStateText.text = LanguageManager.Instance.GetTextValue("Connect").ToUpper();
            }
        }


        if (Input.GetKeyDown(KeyCode.Escape))
            this.OnBackTriggered();


        // Incremented after the checks so the first frame sees 0.
        this.mFramesElapsed++;
    }
    
    // Controls setting
    public void OnGraphicsLevelChanged()
    {
        GameData.Instance.GetSettings().SetGraphicsLevel((GraphicsLevel)this.mGraphicsLevel.value);
    }

    public void OnWaterQualityChanged()
    {
        GameData.Instance.GetSettings().SetWaterQuality((WaterQuality)this.mWaterQuality.value);
    }

    public void OnReflectionsChanged()
    {
        GameData.Instance.GetSettings().SetReflections((Reflections)this.mReflections.value);
    }

    public void OnPostprocessingChanged()
    {
        GameData.Instance.GetSettings().SetPostProcessing((PostProcessing)this.mPostProcessing.value);
    }

    public void OnFogChanged()
    {
        GameData.Instance.GetSettings().SetFogEnabled(this.mFogEnabled.isOn);

        // Fog is applied to RenderSettings from the stored value, so the scene matches what
        // settings now report.
        RenderSettings.fog = GameData.Instance.GetSettings().IsFogEnabled();
    }
    

    // Game settings
    public void OnLanguageChanged(string languageCode)
    {
        // UpdateUI runs again so dropdown options, captions and the connection label are re-read
        // in the new language.
        GameData.Instance.GetSettings().SetLanguage(LanguageMethods.LocalizationCodeToLanguage(languageCode));
        
        this.UpdateUI();
    }

    public void OnControlTypeChanged()
    {
        GameData.Instance.GetSettings().SetControlType((ControlType)this.mControlType.value);
    }

    /// <summary>
    /// Toggles the connection. The label follows through the state polling in Update, not here.
    /// </summary>
    public void OnGPSTriggered()
    {
        if (SocialBridge.Instance.IsConnected())
        {
            SocialBridge.Instance.Disconnect();
            return;
        }

        SocialBridge.Instance.Connect();
    }

    public void OnRestorePurchasesTriggered()
    {

    }

    public void OnSupportTriggered()
    {

    }

    public void OnRateUsTriggered()
    {
        Application.OpenURL("market://details?id=com.examplestudio.navalgame");
    }

    public void OnPrivacyPolicyTriggered()
    {
        Application.OpenURL("http://www.examplestudio.example/privacypolicy/");
    }

    public void OnFacebookTriggered()
    {
        Application.OpenURL("https://www.facebook.com/groups/000000000000000/");
    }

    public void OnVKTriggered()
    {
        Application.OpenURL("https://vk.com/examplestudiogroup");
    }

    public void OnBackTriggered()
    {
        // Also reached from the Escape check in Update.
        MySceneManager.PopScene(null);
    }

    private void UpdateUI()
    {
        this.mSoundsVolume.value                = GameData.Instance.GetSettings().CurrentSFXVolume();
        this.mMusicVolume.value                 = GameData.Instance.GetSettings().CurrentBGMVolume();
        // Inverse of the mapping in Update: a sensitivity of 1.1 gives (1.1 - 0.2) / 1.8 = 0.5.
        // The next Update then sees the change and writes the same value back.
        this.mSensitivity.value                 = (GameData.Instance.GetSettings().CurrentSensitivity() - 0.2f) / 1.8f;
        this.mGraphicsLevel.value               = (int)GameData.Instance.GetSettings().CurrentGraphicsLevel();
        this.mWaterQuality.value                = (int)GameData.Instance.GetSettings().CurrentWaterQuality();
        this.mReflections.value                 = (int)GameData.Instance.GetSettings().CurrentReflections();
        this.mPostProcessing.value              = (int)GameData.Instance.GetSettings().CurrentPostProcessing();
        this.mFogEnabled.isOn                   = GameData.Instance.GetSettings().IsFogEnabled();
        this.mControlType.value                 = (int)GameData.Instance.GetSettings().CurrentControlType();
            
        // Option counts are fixed here: three graphics levels and two entries each for water,
        // reflections and control type. Each dropdown must hold at least that many options.
        // Post-processing gets only its caption set below.
        for (int i = 0; i < 3; i++)
            this.mGraphicsLevel.options[i].text = GraphicsLevelMethods.GetName((GraphicsLevel)i).ToUpper();

        for (int i = 0; i < 2; i++)
            this.mWaterQuality.options[i].text = WaterQualityMethods.GetName((WaterQuality)i).ToUpper();

        for (int i = 0; i < 2; i++)
            this.mReflections.options[i].text = ReflectionsMethods.GetName((Reflections)i).ToUpper();

        for (int i = 0; i < 2; i++)
            this.mControlType.options[i].text = ControlTypeMethods.GetName((ControlType)i).ToUpper();

        if (SocialBridge.Instance.IsConnected())
        {
            this.mGPSStateText.text = LanguageManager.Instance.GetTextValue("Disconnect").ToUpper(); 
        }
        else
        {
            this.mGPSStateText.text = LanguageManager.Instance.GetTextValue("Connect").ToUpper();
        }


        // Captions are set explicitly because the option texts above were replaced after the
        // values were assigned.
        this.mGraphicsLevel.captionText.text    = GraphicsLevelMethods.GetName(GameData.Instance.GetSettings().CurrentGraphicsLevel()).ToUpper();
        this.mWaterQuality.captionText.text     = WaterQualityMethods.GetName(GameData.Instance.GetSettings().CurrentWaterQuality()).ToUpper();
        this.mReflections.captionText.text      = ReflectionsMethods.GetName(GameData.Instance.GetSettings().CurrentReflections()).ToUpper();
        this.mControlType.captionText.text      = ControlTypeMethods.GetName(GameData.Instance.GetSettings().CurrentControlType()).ToUpper();
        this.mPostProcessing.captionText.text   = PostProcessingMethods.GetName(GameData.Instance.GetSettings().CurrentPostProcessing()).ToUpper();
    }
}
