/*
 * Maps each graphics level to a localized label via a fixed text key; a value other than Low,
 * Medium or Max is reported through CSLog.ThrowException and yields null.
 */
using UnityEngine;
using SmartLocalization;

public static class GraphicsLevelMethods
{
	public static string GetName(this GraphicsLevel graphicsLevel)
	{
		switch (graphicsLevel)
		{
			case GraphicsLevel.Low:
			{
				return LanguageManager.Instance.GetTextValue("Low");
			}
		
			case GraphicsLevel.Medium:
			{
				return LanguageManager.Instance.GetTextValue("Medium");
			}
		
			case GraphicsLevel.Max:
			{
				return LanguageManager.Instance.GetTextValue("Max");
			}

		}
		CSLog.ThrowException("Wrong level:" + graphicsLevel);
		return null;
	}
}
