// Stands in for Google's APK-expansion downloader plug-in (GooglePlayDownloader): the main OBB counts as
// present, at a path under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "obb");
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        return Path.Combine(expansionFilePath, "main.obb");
    }

    public static void FetchOBB()
    {
        Debug.Log("GooglePlayDownloader: the main OBB is already present");
    }
}
