using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;
using Xunit;

// Daily challenges, streaks and tournaments, reached with taps from the garden.
public class Issue23Tests
{
    private static GameController Game => GameController.Instance;

    // The level's tutorial text (if any) closed, then goals lined up until the level is won.
    internal static void WinLevel(User user)
    {
        user.Wait(2);
        if (user.Look().Contains("[Tap]"))
        {
            user.Tap("FUEPlayer/Tap");
            user.Wait(1);
        }
        string[] rows = { "001023", "110133", "220233" };
        for (int i = 0; i < 18 && !SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", rows[i % 3]);
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }
        Assert.True(SessionAssistant.logic.IsFinished);
    }

    [Fact]
    public void ChallengeIconOpensItsMapWhosePlayPlaysTheLevelsAndTheLastPaysTheReward()
    {
        using var user = new User();
        var challenge = Game.DailyChallenges.GetCurrentPlayingChallenge();
        int level = Game.CurrentMatch3Getter.GetMatch3Level();
        Assert.Contains("[challengesNotificationElement]", user.Look());

        user.Tap("challengesNotificationElement");
        Assert.Contains("\"Daily challenge\"", user.Look());
        user.Tap("ChallengeProgressPopup/Play");
        Assert.True(user.Until(() => Game.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        Assert.Equal(1, LevelLoadController.CurrentLevel);
        Assert.Equal(2, LevelLoadController.Instance.CurrSequenceLength);
        WinLevel(user);

        // Back in the garden the map shows the first level done.
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        Assert.Equal(1, challenge.GetCurrentMatch3UnlockCount());
        Assert.Equal(0, LevelLoadController.Instance.CurrSequenceLength);
        Assert.Equal(level, Game.CurrentMatch3Getter.GetMatch3Level());
        Assert.True(UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup").IsWindowVisible());

        user.Tap("ChallengeProgressPopup/Play");
        Assert.True(user.Until(() => Game.isMatch3Mode && SessionAssistant.Instance.isPlaying, 30f));
        Assert.Equal(2, LevelLoadController.CurrentLevel);
        int coins = StorageController.Instance.Progress.Coins;
        WinLevel(user);
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);

        Assert.Equal(DailyChallengeState.Completed, challenge.CurrentState);
        Assert.True(StorageController.Instance.Progress.Coins >= coins + 300);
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
}
