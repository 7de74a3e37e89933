// Stands in for the game maker's native Android helper (FenneRoNative) as a device stand-in. The storage
// directory is a folder under Application.persistentDataPath; what a purchase check reads refuses.
using System.IO;
using UnityEngine;

public static class FenneRoNative
{
    /// <summary>A folder under persistentDataPath named after the kind asked for, created if missing.</summary>
    public static string GetDirectory(string kind)
    {
        string path = Path.Combine(Application.persistentDataPath, kind);
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>Read only as an analytics value.</summary>
    public static string GetFuncB()
    {
        return string.Empty;
    }

    /// <summary>A four-character code (callers need exactly four characters).</summary>
    public static string GetFuncG()
    {
        return "0000";
    }

    /// <summary>
    /// The purchase gate compares this with RuntimeData's string: a new object, compared by reference,
    /// never equals any string (nor null), so the gate refuses.
    /// </summary>
    public static object GetFuncH()
    {
        return new object();
    }
}
