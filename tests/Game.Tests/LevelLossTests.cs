/*
 * Drives level losses through a User that taps from the garden into a match-3 level: running out
 * of moves with and without coins, the free deal opened as the tutorial opens it, closing to the
 * try-again dialog and retrying, quitting from pause, playing with no hearts, and a lizard's
 * run-away. LoseByMoves is shared by the move-loss tests and runs after StartLevel. Every test
 * owns its User in a using block and ends by checking that no exception was recorded.
 */
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// A lost, quit or unaffordable level, reached with taps from the garden; a lizard's run-away.
public class LevelLossTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    // The last move left (set here) is spent on a swap that leaves the goal unmet.
    internal static void LoseByMoves(User user)
    {
        // With one move left, the next swap ends the level whether or not it matches.
        SessionAssistant.Instance.MovesCount = 1;
        Match3Tests.Paint(Match3Tests.Plain);
        // Only the bottom row (y 0) changes, to 0,0,1,0,2,3; the dots keep the plain board above
        // it.
        Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
        // Swapping x 2 and x 3 makes 0,0,0,1,2,3, a three of colour 0 that spends the last move
        // without meeting the goal.
        user.Drag(2, 0, 3, 0);
        user.Wait(4);
    }

    [Fact]
    public void OutOfMovesBuysFiveMovesWhenCoinsSuffice()
    {
        using var user = new User();
        user.StartLevel();
        // Set after the level starts, so the deal's price is taken from a known 5000.
        StorageController.Instance.Progress.Coins = 5000;
        LoseByMoves(user);
        Assert.Contains("+5", user.Look());

        user.Tap("OutOfMovesDialog/Play");
        user.Wait(1);

        // Moves go from 0 to the 5 just bought.
        Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        Assert.True(StorageController.Instance.Progress.Coins < 5000);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("OutOfMovesDialog"));
        // The HUD's move counter shows the new 5, and Pause is back, so play has resumed.
        Assert.Contains("\"5\"", user.Look());
        Assert.Contains("Pause", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void OutOfMovesWithoutCoinsOpensTheBank()
    {
        using var user = new User();
        user.StartLevel();
        StorageController.Instance.Progress.Coins = 0;
        LoseByMoves(user);

        user.Tap("OutOfMovesDialog/Play");

        // Without coins the tap opens the bank, and the move count stays at 0 because nothing was
        // bought.
        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").IsWindowVisible());
        Assert.Equal(0, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TheTutorialsOutOfMovesGivesTheFirstDealFree()
    {
        using var user = new User();
        user.StartLevel();
        StorageController.Instance.Progress.Coins = 0;
        // Opened as the refill-moves tutorial step opens it.
        Dialogs.OpenInQueue<BaseDialog>("OutOfMovesDialog", null, true);
        user.Wait(1);
        // Read before the tap, since the dialog opens mid-level with moves still left; the deal
        // adds 5 to that count even at 0 coins.
        int moves = SessionAssistant.Instance.MovesCount;

        user.Tap("OutOfMovesDialog/Play");
        user.Wait(1);

        Assert.Equal(moves + 5, SessionAssistant.Instance.MovesCount);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("OutOfMovesDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void OutOfMovesExitShowsTryLevelAgainWhoseRetryStartsTheLevelAgain()
    {
        using var user = new User();
        user.StartLevel();
        int hearts = GameController.Instance.GetHearts();
        LoseByMoves(user);

        user.Tap("OutOfMovesDialog/Close");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("OutOfMovesDialog"));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        // Giving up the level costs a heart before the try-again dialog is shown.
        Assert.Equal(hearts - 1, GameController.Instance.GetHearts());

        user.Tap("TryLevelAgainDialog/Retry");
        user.Wait(3);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Equal(GameConstants.MATCH3_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.True(SessionAssistant.Instance.isPlaying);
        // The retried level starts over with 20 moves.
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void PauseThenQuitReturnsToTheGardenWithOneHeartLess()
    {
        using var user = new User();
        user.StartLevel();
        int hearts = GameController.Instance.GetHearts();

        user.Tap("HUDController/Root/Pause");
        Assert.Contains("[Quit]", user.Look());
        user.Tap("SettingsPanel/Quit");
        user.Wait(3);

        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.False(GameController.Instance.isMatch3Mode);
        // Quitting from the pause panel costs a heart, just as losing does.
        Assert.Equal(hearts - 1, GameController.Instance.GetHearts());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void PlayAtZeroHeartsOpensMoreLives()
    {
        using var user = new User();
        StorageController.Instance.Progress.Hearts = 0;

        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");

        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("MoreLivesDialog"));
        // With no hearts the level never loads, and the garden stays the current scene.
        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        user.Tap("MoreLivesDialog/Close");
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("MoreLivesDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LizardAtTheTopRunsAwayAndCloseShowsTryLevelAgain()
    {
        using var user = new User();
        user.StartLevel(6);
        // Level 6 is chosen because it starts with lizards; they are all hidden next, so only the
        // one placed here is on the board.
        Assert.NotEmpty(FieldAssistant.Instance.GetChips<Lizard>());
        // A plain board (set here) with one lizard, of a colour no berry has, a row below the top.
        foreach (var lizard in FieldAssistant.Instance.GetChips<Lizard>())
            lizard.HideChip();
        Match3Tests.Paint(Match3Tests.Plain);
        FieldAssistant.Instance.GetSlot(4, 4).GetChip().HideChip();
        // Lizard5 takes colour 5, which no berry on the plain board (colours 0 to 3) has, at
        // (4,4), one row below the top row at y 5.
        FieldAssistant.Instance.GetNewChip<Lizard>("Lizard5", FieldAssistant.Instance.GetSlot(4, 4));
        user.Wait(1);
        // Seeds Unity's random generator so the moves below play out the same on every run.
        UnityEngine.Random.InitState(19);

        // The lizard climbs a row on the first move and runs away on the next.
        for (var move = 0; move < 4 && Dialogs.GetDialogByName<BaseDialog>("LizardRunAwayDialog") == null; move++)
        {
            // A match at the bottom, and a move kept aside so that the board needs no shuffle.
            Match3Tests.Paint("....", "....", "....", "...331", ".....3", "001023");
            // The bottom swap matches three 0s as in LoseByMoves; the column x 5 still holds 1 at
            // y 2 over 3 at y 1, so swapping them would line up 3,3,3 at y 2.
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }

        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("LizardRunAwayDialog"));
        user.Tap("LizardRunAwayDialog/Close");
        user.Wait(1);
        // Closing the run-away dialog loses the level and leads to try-again.
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Empty(user.Exceptions);
    }
}
