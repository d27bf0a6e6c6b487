using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// Issue 19, the rest: the levels after the first four reach the settings' thresholds; a lizard level's run-away.
public class Issue19bTests
{
    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static void StartLevel(User user, int level)
    {
        StorageController.Instance.Progress.Match3Level = level;
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        user.Wait(3);
    }

    [Fact]
    public void ShippedLevelsReachEveryThresholdOfTheSettings()
    {
        using var user = new User();
        var settings = ResourceManager.GetGameSettings();
        var last = settings.playableLevelsLimit;
        Assert.True(settings.minMatch3LForDailyBonus <= last);
        Assert.All(settings.boosters, b => Assert.True(b.minMatch3Level <= last));
        for (var level = 1; level <= last; level++)
            Assert.NotNull(LevelLoadController.Instance.GetFieldData(level));

        StartLevel(user, last);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.Equal(last, LevelLoadController.CurrentLevel);
        Assert.NotEmpty(FieldAssistant.Instance.allSlots);
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void LizardAtTheTopRunsAwayAndCloseShowsTryLevelAgain()
    {
        using var user = new User();
        StartLevel(user, 6);
        Assert.NotEmpty(FieldAssistant.Instance.GetChips<Lizard>());
        // A plain board (set here) with one lizard, of a colour no berry has, a row below the top.
        foreach (var lizard in FieldAssistant.Instance.GetChips<Lizard>())
            lizard.HideChip();
        Match3Tests.Paint(Match3Tests.Plain);
        FieldAssistant.Instance.GetSlot(4, 4).GetChip().HideChip();
        FieldAssistant.Instance.GetNewChip<Lizard>("Lizard5", FieldAssistant.Instance.GetSlot(4, 4));
        user.Wait(1);
        UnityEngine.Random.InitState(19);

        // The lizard climbs a row on the first move and runs away on the next.
        for (var move = 0; move < 4 && Dialogs.GetDialogByName<BaseDialog>("LizardRunAwayDialog") == null; move++)
        {
            // A match at the bottom, and a move kept aside so that the board needs no shuffle.
            Match3Tests.Paint("....", "....", "....", "...331", ".....3", "001023");
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }

        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("LizardRunAwayDialog"));
        user.Tap("LizardRunAwayDialog/Close");
        user.Wait(1);
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Empty(user.Exceptions);
    }
}
