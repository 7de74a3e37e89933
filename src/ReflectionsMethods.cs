/*
 * Maps the reflections setting to a localized Enabled or Disabled label, reporting any other value
 * through CSLog.ThrowException and returning null.
 */
using UnityEngine;
using SmartLocalization;

public static class ReflectionsMethods
{
	public static string GetName(this Reflections reflections)
	{
		switch (reflections)
		{
			case Reflections.Enabled:
			{
				return LanguageManager.Instance.GetTextValue("Enabled");
			}

			case Reflections.Disabled:
			{
				return LanguageManager.Instance.GetTextValue("Disabled");
			}

		}
		CSLog.ThrowException("Wrong reflections:" + reflections);
		return null;
	}
}
