using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

/// <summary>
/// The start: does the Unity host's part as Unity would on the phone. It loads the INIT scene and runs the
/// player loop, frame by frame, on typed commands read one a line from a file or standard input:
/// frames N, click Type.Method [args], press Name, key KeyName, texts, scene, quit.
/// The data folder (persistentDataPath) is the setting GAME_DATA_PATH, or the option --data DIR.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string file = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
            {
                Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.GetFullPath(args[++i]));
            }
            else
            {
                file = args[i];
            }
        }

        Start();
        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            try
            {
                if (!Run(line, Console.Out))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // A command that cannot be done (no such button in the scene, a bad argument) is reported.
                Console.WriteLine("Error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Loads the first scene, as Unity does at the start of the player.</summary>
    public static void Start()
    {
        Engine.SceneBuilder = HostScenes.Build;
        SceneManager.LoadScene(Scenes.INIT_SCENE.ToString());
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "press":
                Press(words[1]);
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                break;
            case "texts":
                foreach (Text text in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()))
                {
                    if (text.enabled && !string.IsNullOrEmpty(text.text) && Shown(text.transform))
                    {
                        output.WriteLine(text.gameObject.name + ": " + text.text);
                    }
                }
                break;
            case "scene":
                output.WriteLine(SceneManager.GetActiveScene().name);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("Unknown command: " + words[0]);
                break;
        }
        return !Engine.QuitRequested;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Whether an active object shows: no object above it faded out by its CanvasGroup or scaled to nothing.</summary>
    private static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if ((group != null && group.alpha == 0) || t.localScale == Vector3.zero)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// What a tap can reach: an active object of the active scene, or of a popup shown over it (PopupsManager,
    /// kept across scenes, holds the popups); not the services kept across scenes.
    /// </summary>
    private static bool OnScreen(GameObject o)
    {
        if (!o.activeInHierarchy)
        {
            return false;
        }
        if (o.scene.name == SceneManager.GetActiveScene().name)
        {
            return true;
        }
        for (Transform t = o.transform; t.parent != null; t = t.parent)
        {
            if (t.parent.GetComponent<PopupsManager>() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The n-th (from 0) on-screen component of type T whose key is Name, for Name or Name#n.</summary>
    private static T Find<T>(string name, Func<T, string> key) where T : Component
    {
        int hash = name.IndexOf('#');
        int index = hash < 0 ? 0 : int.Parse(name.Substring(hash + 1));
        string wanted = hash < 0 ? name : name.Substring(0, hash);
        return Engine.Objects.Where(OnScreen).SelectMany(o => o.GetComponents<T>())
            .Where(c => key(c) == wanted).Skip(index).FirstOrDefault();
    }

    /// <summary>The scene's component named Type or Type#n (a button that passes itself to its handler).</summary>
    private static MonoBehaviour Find(string name)
    {
        return Find<MonoBehaviour>(name, c => c.GetType().Name);
    }

    /// <summary>Does what a button wired to Type.Method does: calls the public method on the scene's component.</summary>
    public static object Click(string handler, params string[] args)
    {
        int dot = handler.LastIndexOf('.');
        string typeName = handler.Substring(0, dot);
        string methodName = handler.Substring(dot + 1);
        MonoBehaviour target = Find(typeName);
        if (target == null)
        {
            throw new InvalidOperationException("No active " + typeName + " in the scene");
        }
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new InvalidOperationException("No method " + methodName + " on " + typeName);
        }
        object[] values = method.GetParameters()
            .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                : typeof(Component).IsAssignableFrom(p.ParameterType) ? Find(args[i])
                : p.ParameterType == typeof(Vector2) || p.ParameterType == typeof(Vector3) ? Vector(p.ParameterType, args[i])
                : Convert.ChangeType(args[i], p.ParameterType))
            .ToArray();
        return method.Invoke(target, values);
    }

    /// <summary>A Vector2 written x,y or a Vector3 written x,y,z (a swipe's delta, a point).</summary>
    private static object Vector(Type type, string arg)
    {
        float[] v = arg.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
    }

    /// <summary>Does what a tap on the button named Name or Name#n does: runs its onClick.</summary>
    private static void Press(string name)
    {
        Button button = Find<Button>(name, b => b.gameObject.name);
        if (button == null)
        {
            throw new InvalidOperationException("No active button " + name + " on the screen");
        }
        if (!button.interactable)
        {
            throw new InvalidOperationException("The button " + name + " is not interactable");
        }
        button.onClick.Invoke();
    }
}
