/*
 * Two-state post-processing setting with a localized display name and a bool view used to toggle
 * effects.
 */
using SmartLocalization;

public enum PostProcessing
{
		Enabled = 0,
		Disabled = 1
}

public static class PostProcessingMethods
{
	public static string GetName(this PostProcessing postProcessing)
	{
		switch (postProcessing)
		{
		case PostProcessing.Enabled:
			return LanguageManager.Instance.GetTextValue("Enabled");
		case PostProcessing.Disabled:
			return LanguageManager.Instance.GetTextValue("Disabled");
		default:
			CSLog.ThrowException("Wrong postprocessing:" + postProcessing);
			return null;
		}
	}
	
	/// <summary>
	/// Only Enabled maps to true; Disabled and any other value give false.
	/// </summary>
	public static bool ToBool(this PostProcessing postPocessnig)
	{
		return postPocessnig == PostProcessing.Enabled ? true : false;
	}
}
