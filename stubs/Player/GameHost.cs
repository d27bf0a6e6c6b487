// The host's part: stands in for the Unity player - its scenes hold only the root objects the game
// looks up in them (prefabs Resources/Scenes/{scene}/{root}); frames run at their real pace.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class GameHost : IDisposable
{
    public const string FirstScene = "Main";

    private static readonly Dictionary<string, string[]> Roots = new Dictionary<string, string[]>
    {
        [FirstScene] = new[] { "LoadMain" },
        ["GameStart"] = new[] { "StartScene" },
        ["MenuScene"] = new[] { "GameController", "MainBootstrapper", "UIMain" },
        ["GardenScene"] = new[] { "Locations", "MainCamera", "Characters" },
    };

    private static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
    {
        ["MainCamera"] = "MainCamera",
        ["Characters"] = "CharTag",
    };

    private readonly LocalGameServer _server;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private int _frame;

    private GameHost()
    {
        // The game's scripts, loaded as the player loads them before the first scene.
        Assembly.Load("Game");
        _server = new LocalGameServer();
        SceneManager.OnSceneBuilding += Build;
        AndroidJavaObject.OnCall += AcceptNativeDialog;
        SceneManager.LoadScene(FirstScene);
    }

    public static GameHost Start() => new GameHost();

    /// <summary>One frame of EngineLoop.DefaultStep, once that much real time has passed.</summary>
    public void Frame()
    {
        int wait = (int)(++_frame * EngineLoop.DefaultStep * 1000 - _clock.ElapsedMilliseconds);
        if (wait > 0)
        {
            Thread.Sleep(wait);
        }
        EngineLoop.Step(EngineLoop.DefaultStep);
    }

    private static void Build(Scene scene)
    {
        if (!Roots.TryGetValue(scene.name, out string[] roots))
        {
            return;
        }
        Console.WriteLine("Player: scene " + scene.name + " at " + Time.time.ToString("0.00") + " s");
        foreach (string root in roots)
        {
            GameObject prefab = Resources.Load<GameObject>("Scenes/" + scene.name + "/" + root);
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            go.name = prefab.name;
            if (Tags.TryGetValue(root, out string tag))
            {
                go.tag = tag;
            }
        }
    }

    // The device's user accepts a native dialog the game shows: its first button.
    private static void AcceptNativeDialog(string className, string methodName, object[] args)
    {
        if (methodName == "showDialog")
        {
            foreach (AndroidJavaProxy callback in args.OfType<AndroidJavaProxy>())
            {
                callback.Invoke("onFirstButtonClick", new object[0]);
            }
        }
    }

    public void Dispose()
    {
        AndroidJavaObject.OnCall -= AcceptNativeDialog;
        SceneManager.OnSceneBuilding -= Build;
        _server.Dispose();
    }
}
