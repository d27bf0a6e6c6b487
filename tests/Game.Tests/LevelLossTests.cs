using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// A lost, quit or unaffordable level, reached with taps from the garden.
public class Issue19Tests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    // Play in the garden, Play in the level window; the level's first tutorial text closed with a tap.
    private static void StartLevel(User user)
    {
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        user.Wait(2);
        user.Tap("FUEPlayer/Tap");
        user.Wait(1);
    }

    // The last move left (set here) is spent on a swap that leaves the goal unmet.
    internal static void LoseByMoves(User user)
    {
        SessionAssistant.Instance.MovesCount = 1;
        Match3Tests.Paint(Match3Tests.Plain);
        Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
        user.Drag(2, 0, 3, 0);
        user.Wait(4);
    }

    [Fact]
    public void OutOfMovesBuysFiveMovesWhenCoinsSuffice()
    {
        using var user = new User();
        StartLevel(user);
        StorageController.Instance.Progress.Coins = 5000;
        LoseByMoves(user);
        Assert.Contains("+5", user.Look());

        user.Tap("OutOfMovesDialog/Play");
        user.Wait(1);

        Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        Assert.True(StorageController.Instance.Progress.Coins < 5000);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("OutOfMovesDialog"));
        Assert.Contains("\"5\"", user.Look());
        Assert.Contains("Pause", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void OutOfMovesWithoutCoinsOpensTheBank()
    {
        using var user = new User();
        StartLevel(user);
        StorageController.Instance.Progress.Coins = 0;
        LoseByMoves(user);

        user.Tap("OutOfMovesDialog/Play");

        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").IsWindowVisible());
        Assert.Equal(0, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void OutOfMovesExitShowsTryLevelAgainWhoseRetryStartsTheLevelAgain()
    {
        using var user = new User();
        StartLevel(user);
        int hearts = GameController.Instance.GetHearts();
        LoseByMoves(user);

        user.Tap("OutOfMovesDialog/Close");
        user.Wait(1);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("OutOfMovesDialog"));
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Equal(hearts - 1, GameController.Instance.GetHearts());

        user.Tap("TryLevelAgainDialog/Retry");
        user.Wait(3);

        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Equal(GameConstants.MATCH3_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(20, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void PauseThenQuitReturnsToTheGardenWithOneHeartLess()
    {
        using var user = new User();
        StartLevel(user);
        int hearts = GameController.Instance.GetHearts();

        user.Tap("HUDController/Root/Pause");
        Assert.Contains("[Quit]", user.Look());
        user.Tap("SettingsPanel/Quit");
        user.Wait(3);

        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.False(GameController.Instance.isMatch3Mode);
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
        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        user.Tap("MoreLivesDialog/Close");
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("MoreLivesDialog"));
        Assert.Empty(user.Exceptions);
    }
}
