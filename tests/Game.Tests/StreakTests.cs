/*
 * Plays the winning streak event from a User session. The tests open its window from the garden
 * icon, grow the streak with a win, pay a pack's gift at the next level's start, and lose the
 * streak when a level is left through the out-of-moves path or the pause menu. The helpers look up
 * the event's StreakEventPart from the game's special events on every use. This lets a test set
 * ProgressLevels directly and read it back after taps. Most tests first wait until the server has
 * delivered the streak event.
 */
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// The winning streak event the server stand-in serves, reached with taps from the garden and its levels.
public class StreakTests
{
    private static GameController Game => GameController.Instance;

    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    /// <summary>
    /// Resolved on every access from the current game's special events and never cached.
    /// </summary>
    private static StreakEventPart Streak => Game.SpecialEvents.GetSpecialItemById("streak").GetPart<StreakEventPart>();

    private static bool IsOpen(string dialog) => Dialogs.GetDialogByName<BaseDialog>(dialog) != null;

    [Fact]
    public void TheStreakIconOpensItsWindowWithItsPacks()
    {
        using var user = new User();
        // The icon appears only after the events arrive, so the test waits for it instead of
        // tapping at once.
        Assert.True(user.Until(() => user.Look().Contains("[StreakEvent]")));

        user.Tap("StreakEvent");
        string screen = user.Look();
        var packs = Dialogs.GetDialogByName<BaseDialog>("StreakMainDialog").transform.Find("Packs");
        // Read before closing: the effect is a single child under the first pack and none under
        // the second.
        bool effectOnFirstPack = packs.Find("Pack1").childCount == 1 && packs.Find("Pack2").childCount == 0;
        user.Tap("StreakMainDialog/Close");
        user.Wait(1);
        // Past its last gift, as after a fourth win in a row.
        Streak.ProgressLevels = 4;
        user.Tap("StreakEvent");
        string past = user.Look();
        user.Tap("StreakMainDialog/Close");
        user.Wait(1);

        // With ProgressLevels at 4 and three packs, the window shows 3/3, so the shown count stops
        // at the number of packs.
        Assert.Contains("\"3/3\"", past);
        Assert.Contains("\"Winning streak\" \"Win levels in a row", screen);
        // No win yet of the three packs, and their gifts: a broom; a broom and 50 coins; two brooms and 100 coins.
        Assert.Contains("\"1 win in a row\" \"2 wins in a row\" \"3 wins in a row\" \"0/3\" \"50\" \"2X\" \"100\"", screen);
        Assert.True(effectOnFirstPack);
        Assert.False(IsOpen("StreakMainDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AWonLevelGrowsTheStreakShownByItsCongratulationsAndProgressWindow()
    {
        using var user = new User();
        Assert.True(user.Until(() => Game.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        // The events' reward part shows its window for the level before the one won.
        StorageController.Instance.Progress.Match3Level = 2;

        user.StartLevel();
        user.WinLevel();
        // The congratulations can take many frames to show after a win, hence the longer limit of
        // 30.
        Assert.True(user.Until(() => IsOpen("StreakCongratulationsDialog"), 30f));
        string congratulations = user.Look();
        user.Tap("StreakCongratulationsDialog/Close");
        // The journal, then the other events' windows come first.
        user.ContinueToGarden();
        user.Tap("LabradorEventBackground/Close");
        user.Wait(2);
        user.Tap("LineEventWindow/Close");
        user.Wait(2);
        // The window is fetched so that it can be checked as hidden after Close.
        var window = UIMainController.Instance.GetWindow<UIStreakProgressWindow>("StreakProgressWindow");
        string progress = user.Look();
        user.Tap("StreakProgressWindow/Close");
        user.Wait(1);

        // The first pack's gift, one broom, waits for the next level.
        Assert.Contains("\"Your winning streak grows!\"", congratulations);
        Assert.Contains("\"Your gift at the start of the next level:\" \"1\"", congratulations);
        Assert.DoesNotContain("\"50\"", congratulations);
        // One win takes the streak from 0 to 1, and the same count is stored in the save's streak
        // entry.
        Assert.Equal(1, Streak.ProgressLevels);
        Assert.Contains("\"Winning streak\" \"1 win in a row\"", progress);
        Assert.DoesNotContain("2 wins in a row", progress);
        Assert.False(window.IsWindowVisible());
        Assert.Equal(1, StorageController.Instance.SavesData.SpecialEvents.GetOrCreateById("streak").progress);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void AStreakPaysItsPackAtTheNextLevelsStartAndGrowsOnTheWin()
    {
        using var user = new User();
        Assert.True(user.Until(() => Game.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        // Starting at 1, the first pack's gift of one broom is paid when the next level begins.
        Streak.ProgressLevels = 1;
        int brooms = Game.GetBoosterCount(BoosterType.Broom);

        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        Assert.True(user.Until(() => IsOpen("StreakMatch3Dialog"), 30f));
        string gift = user.Look();
        // The gift dialog closes on its own, without a tap.
        Assert.True(user.Until(() => !IsOpen("StreakMatch3Dialog"), 5f));
        // Counted after the gift dialog has closed, so that the broom has already been added.
        int broomsGiven = Game.GetBoosterCount(BoosterType.Broom) - brooms;
        user.LevelStarted();
        user.WinLevel();
        Assert.True(user.Until(() => IsOpen("StreakCongratulationsDialog"), 30f));
        string congratulations = user.Look();
        user.Tap("StreakCongratulationsDialog/Close");
        user.Wait(1);

        Assert.Contains("\"Your winning streak gift!\"", gift);
        Assert.Equal(1, broomsGiven);
        // The win raises the streak from 1 to 2.
        Assert.Equal(2, Streak.ProgressLevels);
        // The second pack: one broom and 50 coins.
        Assert.Contains("\"Your gift at the start of the next level:\" \"1\" \"50\"", congratulations);
        Assert.False(IsOpen("StreakCongratulationsDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LeavingALostLevelAsksFirstAndResetsTheStreak()
    {
        using var user = new User();
        Assert.True(user.Until(() => Game.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        user.StartLevel();
        Streak.ProgressLevels = 2;
        // One move is left, so the single drag on the painted board ends the level out of moves.
        SessionAssistant.Instance.MovesCount = 1;
        Match3Tests.Paint(Match3Tests.Plain);
        Match3Tests.Paint("....", "....", "....", "....", "....", "112103");
        user.Drag(2, 0, 3, 0);
        user.Wait(4);

        user.Tap("OutOfMovesDialog/Close");
        string point = user.Look();
        // Stay goes back to the out-of-moves dialog and keeps the streak at 2.
        user.Tap("StreakPointDialog/Stay");
        user.Wait(1);
        int kept = Streak.ProgressLevels;
        bool outOfMovesStays = IsOpen("OutOfMovesDialog");
        user.Tap("OutOfMovesDialog/Close");
        // Leave resets the streak to 0, and the try-again dialog replaces the out-of-moves one.
        user.Tap("StreakPointDialog/Leave");
        user.Wait(1);

        Assert.Contains("\"Leave the level? You will lose your winning streak!\"", point);
        Assert.Contains("\"2 wins in a row\"", point);
        Assert.DoesNotContain("\"1 win in a row\"", point);
        Assert.Equal(2, kept);
        Assert.True(outOfMovesStays);
        Assert.Equal(0, Streak.ProgressLevels);
        Assert.False(IsOpen("OutOfMovesDialog"));
        Assert.True(IsOpen("TryLevelAgainDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void QuittingByPauseWithAStreakAsksFirstAndLosesTheStreakWhenLeft()
    {
        using var user = new User();
        Assert.True(user.Until(() => Game.SpecialEvents.GetSpecialItemById("streak").IsAvailable()));
        user.StartLevel();
        Streak.ProgressLevels = 2;
        int brooms = Game.GetBoosterCount(BoosterType.Broom);

        user.Tap("HUDController/Root/Pause");
        user.Tap("SettingsPanel/Quit");
        string point = user.Look();
        user.Tap("StreakPointDialog/Stay");
        user.Wait(1);
        // Staying is confirmed by still being in the match-3 scene with the streak at 2.
        bool stayed = SceneLoader.Instance.CurrentSceneName == GameConstants.MATCH3_SCENE && Streak.ProgressLevels == 2;
        user.Tap("SettingsPanel/Quit");
        user.Tap("StreakPointDialog/Leave");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        user.CloseDialogs();
        // A new level after leaving must open no streak gift dialog and must give no broom.
        user.StartLevel();

        Assert.Contains("\"Leave the level? You will lose your winning streak!\"", point);
        Assert.True(stayed);
        Assert.Equal(0, Streak.ProgressLevels);
        Assert.False(IsOpen("StreakMatch3Dialog"));
        Assert.Equal(brooms, Game.GetBoosterCount(BoosterType.Broom));
        Assert.Empty(user.Exceptions);
    }
}
