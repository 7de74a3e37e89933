// Stands in for Unity Analytics (UnityEngine.Analytics): each event is written to the log and reported as sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? string.Empty
                : " {" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
            Debug.Log("Analytics event: " + customEventName + data);
            // This is always Ok here, while Unity also returns other results, for example when
            // analytics is disabled or not initialized.
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Debug.Log("Analytics transaction: " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }
    }
}
