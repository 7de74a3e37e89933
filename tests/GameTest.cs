using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test gets its own data folder and a fresh process state (the engine's objects and
/// loop, and the game's static fields as they were before the first test), then starts the game through the
/// host as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly List<KeyValuePair<FieldInfo, object>> sInitialStatics = SnapshotStatics();

    protected readonly string mDataPath;

    protected GameTest()
    {
        mDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(mDataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", mDataPath);
        Restart();
        // The game's randomness (maps, spawn spots, bots) is the engine's seedable Random: each test runs the same way.
        UnityEngine.Random.InitState(1);
        Engine.Exceptions.Clear();
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(mDataPath, true); } catch (IOException) { }
    }

    private static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
    {
        var fields = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in typeof(GameData).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    fields.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                }
            }
        }
        return fields;
    }

    private static void RestoreStatics()
    {
        foreach (var pair in sInitialStatics)
        {
            object value = pair.Value;
            // A collection that the game fills starts empty again.
            if (value is IList || value is IDictionary)
            {
                if (!(value is Array))
                {
                    value = Activator.CreateInstance(value.GetType());
                }
            }
            pair.Key.SetValue(null, value);
        }
    }

    /// <summary>Starts the game from INIT_SCENE and runs frames until the main menu has started.</summary>
    protected void StartToMainMenu()
    {
        Program.Start();
        RunUntil(() => Scene == "MAIN_MENU_SCENE", 900);
        Program.Frames(5);
    }

    /// <summary>Quits the game, as the phone's process ends; the data folder is kept for the next start.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        RestoreStatics();
    }

    /// <summary>Closes the popups on screen (the start's sign-in error among them) with Escape, as the player would.</summary>
    protected static void ClosePopups()
    {
        while (PopupsManager.Instance.ActivePopups() > 0)
        {
            Run("key Escape", "frames 2");
        }
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static void RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Engine.Frame();
        }
        Assert.True(condition(), "not reached in " + maxFrames + " frames; scene " + Scene);
    }

    /// <summary>Runs host commands and returns what they print.</summary>
    protected static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Program.Run(command, output);
        }
        return output.ToString();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static Currency Money { get { return GameData.Instance.GetCurrency(); } }

    /// <summary>Runs the action with the game's log (analytics events included) captured.</summary>
    protected static string Log(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>A text as the screens show it (upper case).</summary>
    protected static string Text(string key)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(key).ToUpper();
    }

    /// <summary>A private field of a game object, read as the scene's inspector holds it.</summary>
    protected static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }
}
