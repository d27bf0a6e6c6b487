/*
 * Reaches daily-challenge levels only through taps on the garden's challenge icon and the map
 * popup's Play, then wins or loses them. It checks the challenge's unlock count and state, the
 * sequence length kept by LevelLoadController, coins, hearts and which windows are visible. The
 * challenge played here is a sequence of two levels: CurrSequenceLength is above zero while one is
 * played and back at zero in the garden. Losses go through LevelLossTests.LoseByMoves, so its way
 * of running out of moves is shared with those tests.
 */
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// Daily challenges: their map, their levels and the windows of a level of the sequence, reached with taps from the garden.
public class ChallengeTests
{
    private static GameController Game => GameController.Instance;

    private static UISeqLevelOutOfMovesWindow OutOfMoves => UIMainController.Instance.GetWindow<UISeqLevelOutOfMovesWindow>("SeqLevelOutOfMoves");

    // The challenge icon, its map's Play.
    private static void StartChallengeLevel(User user)
    {
        user.Tap("challengesNotificationElement");
        user.Tap("ChallengeProgressPopup/Play");
        user.LevelStarted();
        // A sequence length above zero is what marks this as a challenge level rather than the
        // main level.
        Assert.True(LevelLoadController.Instance.CurrSequenceLength > 0);
    }

    [Fact]
    public void ChallengeIconOpensItsMapWhosePlayPlaysTheLevelsAndTheLastPaysTheReward()
    {
        using var user = new User();
        var challenge = Game.DailyChallenges.GetCurrentPlayingChallenge();
        // The main level is kept so the check below can show that challenge wins do not advance
        // it.
        int level = Game.CurrentMatch3Getter.GetMatch3Level();
        Assert.Contains("[challengesNotificationElement]", user.Look());

        user.Tap("challengesNotificationElement");
        Assert.Contains("\"Daily challenge\"", user.Look());
        user.Tap("ChallengeProgressPopup/Play");
        user.LevelStarted();
        Assert.Equal(1, LevelLoadController.CurrentLevel);
        Assert.Equal(2, LevelLoadController.Instance.CurrSequenceLength);
        user.WinLevel();

        // Back in the garden the map shows the first level done.
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        Assert.Equal(1, challenge.GetCurrentMatch3UnlockCount());
        Assert.Equal(0, LevelLoadController.Instance.CurrSequenceLength);
        Assert.Equal(level, Game.CurrentMatch3Getter.GetMatch3Level());
        Assert.True(UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup").IsWindowVisible());

        user.Tap("ChallengeProgressPopup/Play");
        user.LevelStarted();
        Assert.Equal(2, LevelLoadController.CurrentLevel);
        int coins = StorageController.Instance.Progress.Coins;
        user.WinLevel();
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);

        Assert.Equal(DailyChallengeState.Completed, challenge.CurrentState);
        // The check is a lower bound: coins must rise by at least 300, whatever else the win adds.
        Assert.True(StorageController.Instance.Progress.Coins >= coins + 300);
        // Analytics was told of the challenge's start and completion by name.
        Assert.Contains(user.Log, l => l.StartsWith("[DevToDev] CustomEvent Start Challange "));
        Assert.Contains(user.Log, l => l.StartsWith("[DevToDev] CustomEvent Complete Challange "));
        user.Tap("ChallengeProgressPopup/Close");
        user.Wait(1);
        var reward = UIMainController.Instance.GetWindow<UIChallengeRewardPopUp>("ChallengeRewardPopup");
        Assert.True(reward.IsWindowVisible());
        user.Tap("ChallengeRewardPopup/Collect");
        user.Wait(3);
        Assert.False(reward.IsWindowVisible());
        // A completed challenge takes no further level and hides its icon.
        Game.DailyChallenges.OnLevelFinished();
        Assert.Equal(2, challenge.GetCurrentMatch3UnlockCount());
        Assert.DoesNotContain("[challengesNotificationElement]", user.Look());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LostChallengeLevelShowsSeqOutOfMovesWhosePlayBuysMovesWhenCoinsSuffice()
    {
        using var user = new User();
        StartChallengeLevel(user);
        // The coins are set after the level starts; buying five moves then takes 900 of the 5000,
        // leaving the 4100 checked below.
        StorageController.Instance.Progress.Coins = 5000;
        LevelLossTests.LoseByMoves(user);
        Assert.True(OutOfMoves.IsWindowVisible());
        Assert.Contains("\"+5\"", user.Look());

        user.Tap("SeqLevelOutOfMoves/Play");
        user.Wait(2);

        Assert.False(OutOfMoves.IsWindowVisible());
        // A count of 5 shows the bought moves replace the zero left at the loss, matching the +5
        // label shown.
        Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(4100, StorageController.Instance.Progress.Coins);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void SeqOutOfMovesPlayWithoutCoinsOpensTheBank()
    {
        using var user = new User();
        StartChallengeLevel(user);
        // With no coins the Play tap cannot pay, so the move count must stay at 0 and the bank
        // open instead.
        StorageController.Instance.Progress.Coins = 0;
        LevelLossTests.LoseByMoves(user);

        user.Tap("SeqLevelOutOfMoves/Play");

        Assert.True(UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup").IsWindowVisible());
        Assert.Equal(0, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void SeqOutOfMovesCloseLosesTheLevelAndQuitsToTheGarden()
    {
        using var user = new User();
        var challenge = Game.DailyChallenges.GetCurrentPlayingChallenge();
        StartChallengeLevel(user);
        // Hearts are read after the level starts, so the single heart lost must come from the loss
        // and its Close.
        int hearts = Game.GetHearts();
        LevelLossTests.LoseByMoves(user);

        user.Tap("SeqLevelOutOfMoves/Close");
        user.Wait(4);

        Assert.False(OutOfMoves.IsWindowVisible());
        Assert.Equal(GameConstants.GARDEN_SCENE, SceneLoader.Instance.CurrentSceneName);
        Assert.False(Game.isMatch3Mode);
        Assert.Equal(hearts - 1, Game.GetHearts());
        Assert.Equal(0, challenge.GetCurrentMatch3UnlockCount());
        Assert.Equal(0, LevelLoadController.Instance.CurrSequenceLength);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void WonChallengeLevelShowsTheChallengeMapBackInTheGarden()
    {
        using var user = new User();
        StartChallengeLevel(user);
        user.WinLevel();

        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        Assert.True(UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup").IsWindowVisible());
        // The window's object itself must be inactive after a win, which is stricter than the
        // visibility check used elsewhere.
        Assert.False(OutOfMoves.gameObject.activeInHierarchy);
        Assert.Empty(user.Exceptions);
    }
}
