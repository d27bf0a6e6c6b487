using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// The windows of a daily challenge's level sequence, reached with taps from the garden.
public class Issue23cTests
{
    private static GameController Game => GameController.Instance;

    private static UISeqLevelOutOfMovesWindow OutOfMoves => UIMainController.Instance.GetWindow<UISeqLevelOutOfMovesWindow>("SeqLevelOutOfMoves");

    // The challenge icon, its map's Play; the level's tutorial text (if any) closed.
    private static void StartChallengeLevel(User user)
    {
        user.Tap("challengesNotificationElement");
        user.Tap("ChallengeProgressPopup/Play");
        Assert.True(user.Until(() => Game.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        user.Wait(2);
        if (user.Look().Contains("[Tap]"))
        {
            user.Tap("FUEPlayer/Tap");
            user.Wait(1);
        }
        Assert.True(LevelLoadController.Instance.CurrSequenceLength > 0);
    }

    [Fact]
    public void LostChallengeLevelShowsSeqOutOfMovesWhosePlayBuysMovesWhenCoinsSuffice()
    {
        using var user = new User();
        StartChallengeLevel(user);
        StorageController.Instance.Progress.Coins = 5000;
        Issue19Tests.LoseByMoves(user);
        Assert.True(OutOfMoves.IsWindowVisible());
        Assert.Contains("\"+5\"", user.Look());

        user.Tap("SeqLevelOutOfMoves/Play");
        user.Wait(2);

        Assert.False(OutOfMoves.IsWindowVisible());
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
        StorageController.Instance.Progress.Coins = 0;
        Issue19Tests.LoseByMoves(user);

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
        int hearts = Game.GetHearts();
        Issue19Tests.LoseByMoves(user);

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
        string[] rows = { "001023", "110133", "220233" };
        for (int i = 0; i < 18 && !SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", rows[i % 3]);
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }

        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        Assert.True(UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup").IsWindowVisible());
        Assert.False(OutOfMoves.gameObject.activeInHierarchy);
        Assert.Empty(user.Exceptions);
    }
}
