using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class GameStartTests : IDisposable
{
    private readonly string _previousDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
    private readonly string _dataPath = Directory.CreateTempSubdirectory("game-start-").FullName;

    // Each test plays on a fresh device: its own saves, which the other tests do not see.
    public GameStartTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataPath);
        NewProcess();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", _previousDataPath);
        NewProcess();
        Directory.Delete(_dataPath, true);
    }

    // What a new process starts with: the game's storage, a static that keeps the data path and the
    // saves read, is made again.
    private static void NewProcess()
    {
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // Starts the game as the Player does and runs frames until GameController has started.
    private static List<string> StartGame()
    {
        EngineLoop.Reset();
        var exceptions = new List<string>();
        Application.logMessageReceived += (text, stackTrace, type) =>
        {
            // An exception in a promise callback is logged as an error by the loader.
            if (type == LogType.Exception || text.Contains("Exception:"))
            {
                exceptions.Add(text + "\n" + stackTrace);
            }
        };
        using (GameHost host = GameHost.Start())
        {
            for (int i = 0; i < Program.DefaultFrames && !(GameController.HasInstance && GameController.Instance.GameStarted); i++)
            {
                host.Frame();
            }
            host.Frame();
        }
        return exceptions;
    }

    [Fact]
    public void GameGoesFromTheSplashToTheGardenAndStartsItsControllers()
    {
        List<string> exceptions = StartGame();

        Assert.Empty(exceptions);
        GameController game = GameController.Instance;
        Assert.True(game.GameStarted);
        Assert.Equal("GardenScene", SceneLoader.Instance.CurrentSceneName);
        Assert.NotNull(game.Characters);
        Assert.NotNull(game.Journal);
        Assert.NotNull(game.Locations);
        Assert.NotNull(game.FUE);
        Assert.NotNull(game.Ads);
        Assert.NotNull(game.SpecialOffers);
        Assert.NotNull(game.DailyChallenges);
        Assert.NotNull(game.WayPoints);
    }

    [Fact]
    public void SecondStartLoadsTheProgressTheFirstOneSaved()
    {
        StartGame();
        // The first quest plays as the garden shows; nothing is saved while it runs.
        GardenTests.PlayWelcome();
        GameController.Instance.CurrencyGetter.FindForCoins().AddCoins(7);
        int coins = StorageController.Instance.Progress.Coins;
        EngineLoop.ApplicationQuit();
        NewProcess();

        List<string> exceptions = StartGame();

        Assert.Empty(exceptions);
        Assert.True(GameController.Instance.GameStarted);
        Assert.Equal(coins, StorageController.Instance.Progress.Coins);
    }
}
