using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Match3Engine;
using Match3Level;
using UnityEngine;
using Xunit;

// A user with the Player: the game started through GameHost on a device (a data folder, fresh unless
// given), run until GameController has started; then the user's input as the Player reads it.
public sealed class User : IDisposable
{
    private static readonly string OriginalDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
    private GameHost _host;

    /// <summary>The user of the game running now; a new start ends the one before.</summary>
    public static User Current { get; private set; }

    public string DataPath { get; }

    public GameHost Host => _host;

    /// <summary>Exceptions the game logged (an exception in a promise callback is logged as an error).</summary>
    public List<string> Exceptions { get; } = new List<string>();

    /// <summary>Every line the game logged since the first start.</summary>
    public List<string> Log { get; } = new List<string>();

    public User(Action<User> beforeStart = null, string dataPath = null)
    {
        Current?.Dispose();
        Current = this;
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-").FullName;
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Start(beforeStart);
    }

    /// <summary>The game quit and started again in a new process, on the same device.</summary>
    public void Restart(Action<User> beforeStart = null)
    {
        Quit();
        Start(beforeStart);
    }

    private void Start(Action<User> beforeStart)
    {
        NewProcess();
        Application.logMessageReceived += (text, stackTrace, type) =>
        {
            Log.Add(text);
            if (type == LogType.Exception || text.Contains("Exception:"))
            {
                Exceptions.Add(text + "\n" + stackTrace);
            }
        };
        beforeStart?.Invoke(this);
        _host = GameHost.Start();
        Until(() => GameController.HasInstance && GameController.Instance.GameStarted, Program.DefaultFrames * EngineLoop.DefaultStep);
        Until(() => false, 1f);
        // The garden settles (the loading screen closes, the first quest plays) before the user's input.
        Wait(GameHost.StartSettle);
    }

    // What a new process starts with: the engine's objects, the game's storage (a static that keeps
    // the data path and the saves read) and the language (read again from the device's settings).
    private static void NewProcess()
    {
        EngineLoop.Reset();
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Language).GetField("_current", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ((System.Collections.IDictionary)typeof(Language).GetField("_groups", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>The device's save (a new one if there is none) changed before a start, as the game would have written it.</summary>
    public static void EditSave(Action<SavesData> edit)
    {
        var storage = new LocalStorage();
        SavesData saves = storage.GetLocalSaves();
        if (saves == null)
        {
            saves = new SavesData();
            saves.Fix();
        }
        edit(saves);
        storage.SaveUserProgress(saves);
    }

    public void Tap(string name) => _host.Command("tap " + name);

    public void Drag(int x, int y, int toX, int toY) => _host.Command($"drag {x} {y} {toX} {toY}");

    public void Back() => _host.Command("back");

    public void Type(string name, string text) => _host.Command($"type {name} {text}");

    public void Pick(string name, string option) => _host.Command($"pick {name} {option}");

    public void Wait(float seconds) => _host.Wait(seconds);

    public string Look() => _host.Look();

    /// <summary>The journal from the garden's button; the coins tutorial that its new row brings closed by a tap.</summary>
    public void OpenJournal()
    {
        Tap("Journal");
        Wait(1);
        Tap("Next");
    }

    /// <summary>The garden's Play (at that level, if one is given), then the level window's; the level's tutorial text closed.</summary>
    public void StartLevel(int level = 0)
    {
        if (level > 0)
        {
            StorageController.Instance.Progress.Match3Level = level;
        }
        Tap("Play");
        Tap("Match3LevelDialog/Play");
        LevelStarted();
    }

    /// <summary>Until the level started plays; its tutorial text (if any) closed with a tap.</summary>
    public void LevelStarted()
    {
        Assert.True(Until(() => GameController.Instance.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        Wait(2);
        if (Look().Contains("[Tap]"))
        {
            Tap("FUEPlayer/Tap");
            Wait(1);
        }
    }

    /// <summary>Three of a goal's colour lined up by each drag until the level is won.</summary>
    public void WinLevel()
    {
        FieldData level = LevelLoadController.Instance.currFieldData;
        int[] goals = new[] { level.goal1, level.goal2 }.Where(g => g != null).Select(g => g.colorId).ToArray();
        for (int i = 0; i < 30 && !SessionAssistant.logic.IsFinished; i++)
        {
            // The goal's colour at 0, 1 and 3 of the bottom row, the others beside it: "001023" for colour 0.
            int colour = goals[i % goals.Length];
            int[] others = Enumerable.Range(0, 5).Where(x => x != colour).ToArray();
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", $"{colour}{colour}{others[0]}{colour}{others[1]}{others[2]}");
            Drag(2, 0, 3, 0);
            Wait(3);
        }
        Assert.True(SessionAssistant.logic.IsFinished);
    }

    /// <summary>The level playing won by the HUD's Dev panel (Finish).</summary>
    public void WinLevelByDev()
    {
        // The panel stays open from the level before.
        if (!Look().Contains("[Finish]"))
        {
            Tap("Dev");
        }
        Tap("Finish");
        Assert.True(SessionAssistant.logic.IsFinished);
    }

    /// <summary>The won level's completion window continued; back in the garden, the journal that the won key opens closed.</summary>
    public void ContinueToGarden()
    {
        Assert.True(Until(() => ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("CompleteLevelDialog") != null, 30f));
        Wait(2);
        Tap("CompleteLevelDialog/Continue");
        Assert.True(Until(InGarden, 30f));
        Wait(3);
        // The journal comes with the coins tutorial.
        Tap("Next");
        Tap("JournalDialog/Close");
        Wait(2);
    }

    /// <summary>The training and the meadow's first two quests marked done: the meadow's last, the bird seeder, is the journal's.</summary>
    public void SkipToTheBirdSeeder()
    {
        foreach (string id in new[] { "Training_Welcome", "Training_FirstBuilding", "Training_Customize", "Training_Decorate" })
        {
            QuestSystem.Instance.GetQuestByName(id).Status = Quest.State.Complete;
        }
        QuestSystem.Instance.GetCurrentChapter().NextDay();
        Wait(3);
        QuestSystem.Instance.GetQuestByName("Meadow_Clear").Status = Quest.State.Complete;
        QuestSystem.Instance.GetQuestByName("Meadow_Flowers").Status = Quest.State.Complete;
        QuestSystem.Instance.GetQuestByName("L1D3Q8BirdSeeder").Status = Quest.State.Available;
    }

    /// <summary>Back in the garden scene, out of the match-3 mode.</summary>
    public static bool InGarden() => SceneLoader.Instance.CurrentSceneName == GameConstants.GARDEN_SCENE && !GameController.Instance.isMatch3Mode;

    /// <summary>The dialogs open in the garden closed one by one (a tutorial's by its Next), until the condition holds, if one is given.</summary>
    public void CloseDialogs(Func<bool> until = null)
    {
        for (int i = 0; i < 8 && ManagerLocator.Get<IDialogManager>().HasOpenedDialogs() && until?.Invoke() != true; i++)
        {
            Tap(Look().Contains("[Next]") ? "Next" : "Close");
            Wait(2);
        }
    }

    /// <summary>What each live event's dialog shows, opened by its icon in the garden and closed.</summary>
    public List<string> LookAtEvents()
    {
        var screens = new List<string>();
        foreach (var (icon, dialog) in new[] { ("Labrador", "LabradorMainDialogValentinesDay"), ("LineEvent", "DetailRewardDialogForEvent"), ("PiggyBank", "PiggyBankDialog"), ("StreakEvent", "StreakMainDialog") })
        {
            Tap(icon);
            screens.Add(Look());
            Tap(dialog + "/Close");
            Wait(1);
        }
        return screens;
    }

    /// <summary>How many places the transform is seen at, once a second for that long or until it is gone.</summary>
    public int PlacesSeen(Func<Transform> target, int seconds)
    {
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < seconds && target() != null; i++)
        {
            seen.Add(target().position);
            Wait(1);
        }
        return seen.Count;
    }

    /// <summary>Frames at their real pace until the condition holds (the server's answers take real time), at most that long.</summary>
    public bool Until(Func<bool> condition, float seconds = 10f)
    {
        _host.Paced = true;
        for (float t = 0f; t < seconds && !condition(); t += EngineLoop.DefaultStep)
        {
            _host.Frame();
        }
        _host.Paced = false;
        return condition();
    }

    private void Quit()
    {
        if (_host != null)
        {
            EngineLoop.ApplicationQuit();
            _host.Dispose();
            _host = null;
        }
    }

    public void Dispose()
    {
        Quit();
        if (Current == this)
        {
            Current = null;
            NewProcess();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", OriginalDataPath);
        }
    }
}
