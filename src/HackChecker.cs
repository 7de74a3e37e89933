using UnityEngine;

/// <summary>
/// The game's cheat watch, started first of the boot services (LoadingScreenSceneController).
/// Like them, Init creates its one object and keeps it across scene loads; later calls do
/// nothing. Nothing in the game shows more of its work, so it holds no checks of its own.
/// </summary>
public class HackChecker : MonoBehaviour
{
    private static HackChecker sInstance;

    public static void Init()
    {
        if (sInstance == null)
        {
            GameObject go = new GameObject(typeof(HackChecker).Name);
            sInstance = go.AddComponent<HackChecker>();
            DontDestroyOnLoad(go);
        }
    }
}
