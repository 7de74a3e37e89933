/*
 * Extension method that turns each Weather value into its display name through the
 * SmartLocalization text table.
 */
using SmartLocalization;

public static class WeatherMethods
{
    /// <summary>
    /// Text keys follow the port ones: "Weather" + name + "Name", e.g. "WeatherSunnyName".
    /// </summary>
    public static string GetTranslatedName(this Weather weather)
    {
        string key = null;
        switch (weather)
        {
            case Weather.Sunny:     key = "WeatherSunnyName"; break;
            case Weather.Cloudy:    key = "WeatherCloudyName"; break;
            case Weather.Evening:   key = "WeatherEveningName"; break;
            case Weather.Night:     key = "WeatherNightName"; break;
            case Weather.Rain:      key = "WeatherRainName"; break;
            case Weather.Snow:      key = "WeatherSnowName"; break;
            // Any other value, such as an unlisted int cast to Weather, goes to
            // CSLog.ThrowException, and null is returned if that call comes back.
            default:
                CSLog.ThrowException("Unknown weather:" + (int)weather);
                return null;
        }
        return LanguageManager.Instance.GetTextValue(key);
    }
}
