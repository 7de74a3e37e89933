/*
 * Reads and writes player preferences through SavedData, each under its own SaveKeys key with a
 * fallback default when nothing is stored. Most setters only persist. The graphics level,
 * post-processing and language setters also apply the change right away. ApplyCurrentSettings
 * reapplies the saved language and quality level in one call, and the language default depends on
 * the device's system language.
 */
using UnityEngine;
using SmartLocalization;

public class Settings
{
	public void ApplyCurrentSettings()
	{
		LanguageManager manager = LanguageManager.Instance;
		manager.ChangeLanguage(LanguageMethods.LanguageToLocalizationCode(CurrentLanguage()));
		// Keeps the localization manager's object alive across scene loads so the chosen language
		// stays applied.
		Object.DontDestroyOnLoad(manager.gameObject);
		
		// The enum value is used directly as a QualitySettings index, so GraphicsLevel values must
		// line up with the project's quality level order; true also applies expensive changes.
		QualitySettings.SetQualityLevel((int)CurrentGraphicsLevel(), true);
	}
	
	public const float mMinSensitivity = 0.2f;
	public const float mMaxSensitivity = 2f;
	
	public void SetSFXVolume(float value)
	{
		SavedData.Instance.SetFloat(SaveKeys.GetSFXVolumeKey(), value);
	}
	
	public float CurrentSFXVolume()
	{
		// Defaults to full volume, 1.0, when no value has been saved.
		return SavedData.Instance.GetFloat(SaveKeys.GetSFXVolumeKey(), 1.0f);
	}
	
	public void SetBGMVolume(float value)
	{
		SavedData.Instance.SetFloat(SaveKeys.GetBGMVolumeKey(), value);
	}
	
	public float CurrentBGMVolume()
	{
		// Music defaults to half volume, 0.5.
		return SavedData.Instance.GetFloat(SaveKeys.GetBGMVolumeKey(), 0.5f);
	}
	
	public void SetSensitivity(float value)
	{
		SavedData.Instance.SetFloat(SaveKeys.GetSensitivityKey(), value);
	}
	
	public float CurrentSensitivity()
	{
		return SavedData.Instance.GetFloat(SaveKeys.GetSensitivityKey(), 1.0f);
	}
	
	public void SetGraphicsLevel(GraphicsLevel level)
	{
		SavedData.Instance.SetInt(SaveKeys.GetGraphicsLevelKey(), (int)level);
		QualitySettings.SetQualityLevel((int)level, true);
	}
	
	public GraphicsLevel CurrentGraphicsLevel()
	{
		// Without a saved value the highest level, GraphicsLevel.Max, is used.
		return (GraphicsLevel)SavedData.Instance.GetInt(SaveKeys.GetGraphicsLevelKey(), (int)GraphicsLevel.Max);
	}
	
	public void SetWaterQuality(WaterQuality waterQuality)
	{
		SavedData.Instance.SetInt(SaveKeys.GetWaterQualityKey(), (int)waterQuality);
	}
	
	public void SetReflections(Reflections reflections)
	{
		SavedData.Instance.SetInt(SaveKeys.GetReflectionsKey(), (int)reflections);
	}
	
	public void SetPostProcessing(PostProcessing post)
	{
		SavedData.Instance.SetInt(SaveKeys.GetPostProcessingKey(), (int)post);
		// Every PostProcessController in the loaded scenes is notified after the new value is
		// saved.
		PostProcessController[] cont = Object.FindObjectsOfType<PostProcessController>();
		foreach(PostProcessController _cont in cont)
		{
			_cont.OnTrigger();
		}
	}
	
	public WaterQuality CurrentWaterQuality()
	{
		return (WaterQuality)SavedData.Instance.GetInt(SaveKeys.GetWaterQualityKey(), (int)WaterQuality.Medium);
	}

	public Reflections CurrentReflections()
	{
		// Reflections and post-processing both default to Enabled, water quality to Medium, and
		// fog to on.
		return (Reflections)SavedData.Instance.GetInt(SaveKeys.GetReflectionsKey(), (int)Reflections.Enabled);
	}
	
	public PostProcessing CurrentPostProcessing()
	{
		return (PostProcessing)SavedData.Instance.GetInt(SaveKeys.GetPostProcessingKey(), (int)PostProcessing.Enabled);
	}
	
	public void SetFogEnabled(bool state)
	{
		SavedData.Instance.SetBool(SaveKeys.GetFogEnabledKey(), state);
	}
	
	public bool IsFogEnabled()
	{
		return SavedData.Instance.GetBool(SaveKeys.GetFogEnabledKey(), true);
	}
	
	public void SetLanguage(Language language)
	{
		SavedData.Instance.SetInt(SaveKeys.GetLanguageKey(), (int)language);
		LanguageManager manager = LanguageManager.Instance;
		manager.ChangeLanguage(LanguageMethods.LanguageToLocalizationCode(language));
		Object.DontDestroyOnLoad(manager.gameObject);
	}
	
	public Language CurrentLanguage()
	{
		Language defaultLang = Language.EN;
		// Maps the device language to a default; Russian, Ukrainian and Belarusian all fall back
		// to RU, and any unlisted language falls back to EN.
		switch(Application.systemLanguage)
		{
			case SystemLanguage.Russian:
			case SystemLanguage.Ukrainian:
			case SystemLanguage.Belarusian:
				defaultLang = Language.RU;
				break;
			case SystemLanguage.French:
				defaultLang = Language.FR;
				break;
			case SystemLanguage.German:
				defaultLang = Language.DE;
				break;
			case SystemLanguage.Japanese:
				defaultLang = Language.JA;
				break;
            case SystemLanguage.Korean:
                defaultLang = Language.KO;
                break;
			case SystemLanguage.Portuguese:
				defaultLang = Language.PT;
				break;
			case SystemLanguage.Spanish:
				defaultLang = Language.ES;
				break;
			case SystemLanguage.Italian:
				defaultLang = Language.IT;
				break;
			case SystemLanguage.ChineseTraditional:
				defaultLang = Language.ZH_TR;
				break;
			case SystemLanguage.ChineseSimplified:
				defaultLang = Language.ZH_SM;
				break;
		}
		// A saved choice always wins over the system-language default.
		return (Language)SavedData.Instance.GetInt(SaveKeys.GetLanguageKey(), (int)defaultLang);
	}
	
	public void SetControlType(ControlType controlType)
	{
		SavedData.Instance.SetInt(SaveKeys.GetControlTypeKey(), (int)controlType);
	}
	
	public ControlType CurrentControlType()
	{
		// Swipe is the default control scheme.
		return (ControlType)SavedData.Instance.GetInt(SaveKeys.GetControlTypeKey(), (int)ControlType.Swipe);
	}
}
