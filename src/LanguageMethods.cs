/*
 * Converts between the Language enum and localization code strings. GetAllLanguages walks the enum
 * by integer range. LocalizationCodeToLanguage inverts LanguageToLocalizationCode by trying each
 * listed language in turn, so the two stay consistent only while every code is distinct.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LanguageMethods
{
	public static List<Language> GetAllLanguages()
	{
		List<Language> list = new List<Language>();

		// Relies on the members from EN to ZH_TR being numbered consecutively; a member outside
		// that range is never listed.
		for (var i = (int)Language.EN; i <= (int)Language.ZH_TR; ++i)
		{
			list.Add((Language)i);
		}
		return list;
	}

	public static string LanguageToLocalizationCode(Language language)
	{
		switch(language)
		{
			case Language.RU:
			{
				return "ru";
			}

			case Language.FR:
			{
				return "fr";
			}

			case Language.DE:
			{
				return "de";
			}

			case Language.JA:
			{
				return "ja";
			}
				
			case Language.KO:
			{
				return "ko";
			}

			case Language.PT:
			{
				return "pt";
			}

			case Language.PT_BR:
			{
				return "pt-BR";
			}
			
			case Language.ES:
			{
				return "es";
			}

			case Language.ES_LatAm:
			{
				return "es-LatAm";
			}

			case Language.IT:
			{
				return "it";
			}

			case Language.ZH_SM:
			{
				return "zh-SM";
			}

			case Language.ZH_TR:
			{
				return "zh-TR";
			}


			// EN and any unlisted value both end up here and map to "en".
			default:
			{
				return "en";
			}
		}
	}

	/// <summary>
	/// Linear, case-sensitive search: "pt-BR" gives PT_BR, while "PT-BR" or an unknown code falls
	/// back to EN.
	/// </summary>
	public static Language LocalizationCodeToLanguage(string localizationCode)
	{
		foreach (Language language in LanguageMethods.GetAllLanguages())
		{
			if (LanguageToLocalizationCode(language) == localizationCode)
			{
				return language;
			}
		}
		return Language.EN;
	}
}
