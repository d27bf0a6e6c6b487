using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Match3Engine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class Match3Tests
{
    // A 6x6 board with no match: colour (x + 2y) % 4. Rows are written top (y = 5) to bottom (y = 0).
    internal static readonly string[] Plain = { "230123", "012301", "230123", "012301", "230123", "012301" };

    // The bootstrapper's dialog manager, the game loader's dialog database, the menu scene's roots and
    // the saves, then the level loader made as GameController makes it, loading a shipped level; a
    // tutorial the level opens with is closed with a tap unless kept.
    internal static FieldAssistant StartLevel(int level, bool keepTutorial = false)
    {
        EngineLoop.Reset();
        UnityEngine.Random.InitState(level);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        // A fresh launch: the local storage (kept in a static) reads the new folder.
        typeof(GlobalStorageController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ManagerLocator.Register<IDialogManager>(new DialogManager(new GameObject("Dialogs").transform));
        ResourceLocator.RegisterDialogs(Resources.Load<DialogDataBase>(DialogDataBase.NAME), () => ManagerLocator.Get<IDialogManager>().ProccessDialogs());
        foreach (var root in new[] { "GameController", "UIMain" })
            Object.Instantiate(Resources.Load<GameObject>("Scenes/MenuScene/" + root));
        Assets.Scripts.Core.StorageController.Instance.ReadAll();
        // What GameController.Reset gives the match-3 game (the whole reset needs the garden scene).
        GameController.Instance.InitManagers();
        GameController.Instance.FUE = new FUEController();
        GameController.Instance.GameResources = new GameResourcesController();
        Object.Instantiate(ResourceManager.GetResource<LevelLoadController>("Match3", "LevelLoadController"));
        LevelLoadController.Instance.LoadLevel(level);
        EngineLoop.Run(40);
        if (!keepTutorial && FUEController.fueInProgress)
        {
            FUEController.fueInProgress.popup.OnPopupClick();
            EngineLoop.Run(3);
        }
        return FieldAssistant.Instance;
    }

    // Replaces the chips as written (a digit is a berry colour, any other character keeps the chip).
    internal static void Paint(params string[] rows)
    {
        var fa = FieldAssistant.Instance;
        for (var r = 0; r < rows.Length; r++)
        {
            for (var x = 0; x < rows[r].Length; x++)
            {
                var slot = fa.GetSlot(x, rows.Length - 1 - r);
                if (!char.IsDigit(rows[r][x]) || !slot)
                    continue;
                slot.GetChip()?.HideChip();
                fa.GetNewChip<Berry>("Berry" + rows[r][x], slot);
            }
        }
    }

    internal static Chip ChipAt(int x, int y) => FieldAssistant.Instance.GetSlot(x, y).GetChip();

    // The mouse pressed on one slot, moved to another and released, a frame each, as the desktop handler reads it.
    internal static void Drag(int x, int y, int toX, int toY)
    {
        var cam = ControlAssistant.Instance.controlCamera;
        Input.mousePosition = cam.WorldToScreenPoint(FieldAssistant.Instance.GetSlot(x, y).transform.position);
        Input.SetMouseButton(0, true);
        EngineLoop.Step(0.033f);
        Input.mousePosition = cam.WorldToScreenPoint(FieldAssistant.Instance.GetSlot(toX, toY).transform.position);
        EngineLoop.Step(0.033f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(0.033f);
    }

    internal static void Tap(int x, int y) => Drag(x, y, x, y);

    internal static void Settle() => EngineLoop.Run(90);

    // A player's tap on a booster button of the level's HUD: the button's click event, as wired in the HUD.
    private static void TapBooster(Func<HUDController, BoosterButton> button) =>
        button(ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")).uiButton.buttonRef.onClick.Invoke();

    [Fact]
    public void DraggedSwapThatMatchesClearsRefillsCountsTheGoalAndSpendsAMove()
    {
        var fa = StartLevel(1);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");
        var line = new[] { ChipAt(0, 0), ChipAt(1, 0), ChipAt(3, 0) };

        Drag(2, 0, 3, 0);
        Settle();

        Assert.All(line, c => Assert.True(c == null));
        Assert.All(fa.allSlots, s => Assert.NotNull(s.GetChip()));
        Assert.True(SessionAssistant.logic.GetCollectingProgressData(0).collected >= 3);
        Assert.Equal(19, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void LevelIsWonWhenItsGoalIsMet()
    {
        StartLevel(1);
        for (var i = 0; i < 4; i++)
        {
            Paint(Plain);
            Paint("....", "....", "....", "....", "....", "001023");
            Drag(2, 0, 3, 0);
            Settle();
        }

        EngineLoop.Run(600);

        Assert.True(SessionAssistant.logic.IsFinished);
        Assert.NotNull(ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("CompleteLevelDialog"));
        Assert.Equal(2, GameController.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level());
    }

    [Fact]
    public void LevelIsLostWhenTheLastMoveLeavesTheGoalUnmet()
    {
        StartLevel(1);
        SessionAssistant.Instance.MovesCount = 1;
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "112103");

        Drag(2, 0, 3, 0);
        Settle();

        Assert.True(ControlAssistant.Instance.IsInputLocked());
        Assert.Equal(1, SessionAssistant.logic.FailsCount);
        Assert.NotNull(ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("OutOfMovesDialog"));
    }

    [Fact]
    public void FourInARowLeavesALineBombThatATapSetsOffForAMove()
    {
        var fa = StartLevel(1);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");

        Drag(2, 0, 2, 1);
        Settle();
        var bomb = fa.GetChips<Bomb>().Single();
        var line = fa.allSlots.Where(s => s != bomb.parentSlot && (bomb.isHorExplosion ? s.y == bomb.Y : s.x == bomb.X)).Select(s => s.GetChip()).ToList();
        Tap(bomb.X, bomb.Y);
        Settle();

        Assert.True(bomb == null);
        Assert.All(line, c => Assert.True(c == null));
        Assert.Equal(18, SessionAssistant.Instance.MovesCount);
    }

    [Fact]
    public void HammerBreaksTheTappedChipAndIsSpent()
    {
        StartLevel(1);
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 21;
        GameController.Instance.AddBooster(BoosterType.Broom, 1);
        var chip = ChipAt(2, 2);

        TapBooster(h => h.HammerBoosterButton);
        Tap(2, 2);
        Settle();

        Assert.True(chip == null);
        Assert.Equal(0, GameController.Instance.GetBoosterCount(BoosterType.Broom));
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
        Assert.True(ControlAssistant.Instance.IsCurrentHandlerDefault());
    }

    [Fact]
    public void SwapBoosterSwapsChipsThatMakeNoMatchWithoutSpendingAMove()
    {
        StartLevel(1);
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 21;
        GameController.Instance.AddBooster(BoosterType.Swap, 1);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");
        var (a, b) = (ChipAt(2, 2), ChipAt(3, 2));

        TapBooster(h => h.SwapBoosterButton);
        Drag(2, 2, 3, 2);
        Settle();

        Assert.Same(b, ChipAt(2, 2));
        Assert.Same(a, ChipAt(3, 2));
        Assert.Equal(0, GameController.Instance.GetBoosterCount(BoosterType.Swap));
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
    }
}
