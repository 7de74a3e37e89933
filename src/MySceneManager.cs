using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene history of the menus. PushScene goes to a scene and remembers the one it leaves, PopScene
/// goes back to it. A scene reached through the loading screen starts a new history, and pushing a
/// scene that is already in the history goes back to it, so the history stays short.
/// </summary>
public static class MySceneManager
{
    // The host creates the first scene itself; nothing pushes it.
    private static Scenes sActiveScene = Scenes.INIT_SCENE;
    private static List<Scenes> sHistory = new List<Scenes>();

    /// <summary>
    /// Already the new scene while the new scene's objects wake.
    /// </summary>
    public static Scenes ActiveScene()
    {
        return sActiveScene;
    }

    /// <summary>
    /// Fades to black, then loads the scene; onPushed runs right after the load is asked for.
    /// </summary>
    public static void PushScene(Scenes scene, UnityAction onPushed = null)
    {
        Fade(() =>
        {
            Push(scene);
            Load(onPushed);
        });
    }

    public static void PopScene(UnityAction onPopped = null)
    {
        Fade(() =>
        {
            Scenes scene = Scenes.MAIN_MENU_SCENE;
            if (sHistory.Count > 0)
            {
                scene = sHistory[sHistory.Count - 1];
                sHistory.RemoveAt(sHistory.Count - 1);
            }
            sActiveScene = scene;
            Load(onPopped);
        });
    }

    /// <summary>
    /// Loads at once, with no fade.
    /// </summary>
    public static void InstantPushScene(Scenes scene)
    {
        Push(scene);
        Load(null);
    }

    /// <summary>
    /// The loading screen loads the next scene itself; from here on that scene is the active one.
    /// </summary>
    public static void OnManuallyLoadedScene(Scenes scene)
    {
        sHistory.Clear();
        sActiveScene = scene;
    }

    private static void Push(Scenes scene)
    {
        int index = sHistory.IndexOf(scene);
        if (index >= 0)
        {
            sHistory.RemoveRange(index, sHistory.Count - index);
        }
        else
        {
            sHistory.Add(sActiveScene);
        }
        sActiveScene = scene;
    }

    private static void Load(UnityAction onLoaded)
    {
        SceneManager.LoadScene(ScenesMethods.AsString(sActiveScene));
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    /// <summary>
    /// A second change asked for during the fade replaces the first one (SceneFade keeps only the
    /// last callback), so a double tap loads one scene.
    /// </summary>
    private static void Fade(UnityAction onFaded)
    {
        if (SceneFade.Instance != null)
        {
            SceneFade.Instance.FadeIn(onFaded);
        }
        else
        {
            onFaded();
        }
    }
}
