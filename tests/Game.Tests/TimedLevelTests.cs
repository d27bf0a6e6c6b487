using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// A timed level: left alone it reaches TimeUp, which offers the first deal; its Close offers the retry and its Play buys time;
// the level's Info button opens the help on the level's mechanics.
public class TimedLevelTests
{
    private const int TimedLevel = 7;

    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    private static UITimeUpWindow TimeUp => UIMainController.Instance.GetWindow<UITimeUpWindow>(UIConstants.WINDOW_TIME_UP);

    // The timed level played from the garden and left alone until its time is up.
    private static void RunOutOfTime(User user)
    {
        user.StartLevel(TimedLevel);
        Assert.InRange(SessionAssistant.logic.TimeLeft, 50f, 60f);
        user.Wait(60);
        Assert.True(TimeUp.IsWindowVisible());
        Assert.False(SessionAssistant.Instance.isPlaying);
    }

    [Fact]
    public void TimedLevelLeftAloneReachesTimeUpWithTheFirstDealAndCloseOffersTheRetry()
    {
        using var user = new User();
        RunOutOfTime(user);
        string look = user.Look();
        Assert.Contains("\"+15 seconds\"", look);
        // The first fail's deal.
        Assert.Equal(1, SessionAssistant.logic.FailsCount);
        Assert.Contains($"\"{ResourceManager.GetGameSettings().failDeals[0].price}\"", look);
        Assert.DoesNotContain($"\"{ResourceManager.GetGameSettings().failDeals[1].price}\"", look);

        user.Tap("TimeUp/Close");
        user.Wait(1);

        Assert.False(TimeUp.IsWindowVisible());
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("TryLevelAgainDialog"));
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void TimeUpPlayWithCoinsAddsTheDealsTime()
    {
        using var user = new User();
        RunOutOfTime(user);
        StorageController.Instance.Progress.Coins = 5000;

        user.Tap("TimeUp/Play");

        Assert.False(TimeUp.IsWindowVisible());
        Assert.InRange(SessionAssistant.logic.TimeLeft, 14f, 15f);
        Assert.True(SessionAssistant.Instance.isPlaying);
        Assert.True(StorageController.Instance.Progress.Coins < 5000);
        user.Wait(16);
        Assert.True(TimeUp.IsWindowVisible());
        Assert.Empty(user.Exceptions);
    }

    [Fact]
    public void InfoShowsTheLevelsMechanicsItsArrowsPageAndCloseGivesTheBoardBack()
    {
        Match3Tests.StartLevel(4);
        using var user = User.Current;

        user.Tap("Root/Info");
        var look = user.Look();
        Assert.Contains("\"Ice\"", look);
        Assert.Contains("\"Walls\"", look);
        Assert.DoesNotContain("\"Tournament\"", look);

        user.Tap("Match3FUEAnimationDialog/Right");
        look = user.Look();
        Assert.Contains("\"Tournament\"", look);
        Assert.DoesNotContain("\"Ice\"", look);
        user.Tap("Match3FUEAnimationDialog/Left");
        Assert.Contains("\"Ice\"", user.Look());

        // The board takes no move while the help is open, and takes one once it is closed.
        Match3Tests.Paint(Match3Tests.Plain);
        Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
        user.Drag(2, 0, 3, 0);
        user.Wait(2);
        Assert.Equal(25, SessionAssistant.Instance.MovesCount);

        user.Tap("Match3FUEAnimationDialog/Close");
        user.Wait(1);
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("Match3FUEAnimationDialog"));
        user.Drag(2, 0, 3, 0);
        user.Wait(2);
        Assert.Equal(24, SessionAssistant.Instance.MovesCount);
        Assert.Empty(user.Exceptions);
    }
}
