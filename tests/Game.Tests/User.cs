using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core;
using UnityEngine;

// A user with the Player: the game started through GameHost on a fresh device (its own data folder),
// run until GameController has started; then the user's input as the Player reads it.
public sealed class User : IDisposable
{
    private readonly string _previousDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
    private GameHost _host;

    public string DataPath { get; } = Directory.CreateTempSubdirectory("game-").FullName;

    /// <summary>Exceptions the game logged (an exception in a promise callback is logged as an error).</summary>
    public List<string> Exceptions { get; } = new List<string>();

    public GameHost Host => _host;

    public User(Action<User> beforeStart = null)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Start(beforeStart);
    }

    /// <summary>The game quit and started again in a new process, on the same device.</summary>
    public void Restart(Action<User> beforeStart = null)
    {
        EngineLoop.ApplicationQuit();
        _host.Dispose();
        Start(beforeStart);
    }

    private void Start(Action<User> beforeStart)
    {
        EngineLoop.Reset();
        // What a new process starts with: the game's storage, a static that keeps the data path and the
        // saves read, is made again.
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.logMessageReceived += (text, stackTrace, type) =>
        {
            if (type == LogType.Exception || text.Contains("Exception:"))
            {
                Exceptions.Add(text + "\n" + stackTrace);
            }
        };
        beforeStart?.Invoke(this);
        _host = GameHost.Start();
        for (int i = 0; i < Program.DefaultFrames && !(GameController.HasInstance && GameController.Instance.GameStarted); i++)
        {
            _host.Frame();
        }
        _host.Wait(1f);
        _host.Paced = false;
        // The garden settles (the loading screen closes, the first quest plays) before the user's input.
        _host.Wait(GameHost.StartSettle);
    }

    public void Tap(string name) => _host.Command("tap " + name);

    public void Drag(int x, int y, int toX, int toY) => _host.Command($"drag {x} {y} {toX} {toY}");

    public void Back() => _host.Command("back");

    public void Wait(float seconds) => _host.Wait(seconds);

    public string Look() => _host.Look();

    /// <summary>Frames at their real pace until the condition holds (the server's answers take real time), at most that long.</summary>
    public bool Until(Func<bool> condition, float seconds = 10f)
    {
        _host.Paced = true;
        try
        {
            for (float t = 0f; t < seconds && !condition(); t += EngineLoop.DefaultStep)
            {
                _host.Frame();
            }
            return condition();
        }
        finally
        {
            _host.Paced = false;
        }
    }

    public void Dispose()
    {
        EngineLoop.ApplicationQuit();
        _host.Dispose();
        EngineLoop.Reset();
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", _previousDataPath);
        Directory.Delete(DataPath, true);
    }
}
