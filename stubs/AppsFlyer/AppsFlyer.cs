// Stands in for the AppsFlyer tracker: each event is written to the log and counts as sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }

    public static void setAppID(string appleAppId) { }

    public static void init(string devKey) { }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string data = eventValues == null ? string.Empty
            : " {" + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
        Debug.Log("AppsFlyer event: " + eventName + data);
    }
}
