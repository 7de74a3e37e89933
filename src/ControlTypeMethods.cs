/*
 * Looks up the localized display name for each supported control type, reporting any other value
 * through CSLog.ThrowException and then returning null.
 */
using UnityEngine;
using SmartLocalization;

public static class ControlTypeMethods
{
	public static string GetName(this ControlType controlType)
	{
		switch (controlType)
		{
			case ControlType.Accelerometer:
			{
				return LanguageManager.Instance.GetTextValue("Accelerometer");
			}

			case ControlType.Swipe:
			{
				return LanguageManager.Instance.GetTextValue("Swipe");
			}
			
		}
		CSLog.ThrowException("Wrong control type:" + controlType);
		return null;
	}
}
