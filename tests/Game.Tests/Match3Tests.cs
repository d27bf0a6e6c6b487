using System.Linq;
using Match3Engine;
using UnityEngine;
using Xunit;

public class Match3Tests
{
    // A 6x6 board with no match: colour (x + 2y) % 4. Rows are written top (y = 5) to bottom (y = 0).
    internal static readonly string[] Plain = { "230123", "012301", "230123", "012301", "230123", "012301" };

    // The game started as the Player starts it, the player at that level: the garden's Play, then the
    // level window's; a tutorial the level opens with is closed with a tap unless kept.
    internal static FieldAssistant StartLevel(int level, bool keepTutorial = false)
    {
        var user = new User();
        UnityEngine.Random.InitState(level);
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = level;
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        user.Wait(1f);
        if (!keepTutorial && FUEController.fueInProgress)
        {
            user.Tap("FUEPlayer/Tap");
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

    // The user's drag from one slot to another on the board.
    internal static void Drag(int x, int y, int toX, int toY) => User.Current.Drag(x, y, toX, toY);

    internal static void Tap(int x, int y) => Drag(x, y, x, y);

    internal static void Settle() => EngineLoop.Run(90);

    // A player's tap on a booster button of the level's HUD: the button's click event, as wired in the HUD.
    private static void TapBooster(string name) => User.Current.Tap("HUDController/Root/Boosters/" + name);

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

    // Each use lets the hammer go: Pause is back and the next tap arms it again; an armed one's second tap disarms it.
    [Fact]
    public void HammerBreaksTheTappedChipAndIsSpentOnceEachUse()
    {
        StartLevel(1);
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 21;
        GameController.Instance.AddBooster(BoosterType.Broom, 3);
        // A board with no match, so no cascade after a strike wins the level while the hammer is tested.
        Paint(Plain);
        Settle();

        foreach (var (x, left) in new[] { (2, 2), (4, 1) })
        {
            var chip = ChipAt(x, 2);
            TapBooster("Hammer");
            Assert.DoesNotContain("[Pause]", User.Current.Look());
            Tap(x, 2);
            Settle();

            Assert.True(chip == null);
            Assert.Equal(left, GameController.Instance.GetBoosterCount(BoosterType.Broom));
            Assert.Contains("[Pause]", User.Current.Look());
            Assert.True(ControlAssistant.Instance.IsCurrentHandlerDefault());
        }
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);

        TapBooster("Hammer");
        TapBooster("Hammer");
        Assert.False(GameController.Instance.IsBoosterSelected(BoosterType.Broom));
        Assert.Contains("[Pause]", User.Current.Look());
        Assert.True(ControlAssistant.Instance.IsCurrentHandlerDefault());
    }

    // Each use lets the swap go, as the hammer's test checks for the hammer.
    [Fact]
    public void SwapBoosterSwapsChipsThatMakeNoMatchWithoutSpendingAMove()
    {
        StartLevel(1);
        Assets.Scripts.Core.StorageController.Instance.Progress.Match3Level = 21;
        GameController.Instance.AddBooster(BoosterType.Swap, 3);
        Paint(Plain);
        Paint("....", "....", "....", "....", "....", "001023");
        var (a, b) = (ChipAt(2, 2), ChipAt(3, 2));

        foreach (var (left, atLeft) in new[] { (2, b), (1, a) })
        {
            TapBooster("Swap");
            Assert.DoesNotContain("[Pause]", User.Current.Look());
            Drag(2, 2, 3, 2);
            Settle();

            Assert.Same(atLeft, ChipAt(2, 2));
            Assert.Equal(left, GameController.Instance.GetBoosterCount(BoosterType.Swap));
            Assert.Contains("[Pause]", User.Current.Look());
        }
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);

        TapBooster("Swap");
        TapBooster("Swap");
        Assert.False(GameController.Instance.IsBoosterSelected(BoosterType.Swap));
        Assert.Contains("[Pause]", User.Current.Look());
        Assert.True(ControlAssistant.Instance.IsCurrentHandlerDefault());
    }
}
