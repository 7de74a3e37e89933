/*
 * Maps each water quality setting to a localized Low, Medium or Max label; any other value is
 * reported through CSLog.ThrowException and returns null.
 */
using UnityEngine;
using SmartLocalization;

public static class WaterQualityMethods
{
	public static string GetName(this WaterQuality waterQuality)
	{
		switch (waterQuality)
		{
			case WaterQuality.Low:
			{
				return LanguageManager.Instance.GetTextValue("Low");
			}

			case WaterQuality.Medium:
			{
				return LanguageManager.Instance.GetTextValue("Medium");
			}

			case WaterQuality.Max:
			{
				return LanguageManager.Instance.GetTextValue("Max");
			}
		}
		CSLog.ThrowException("Wrong water quality:" + waterQuality);
		return null;
	}
}
