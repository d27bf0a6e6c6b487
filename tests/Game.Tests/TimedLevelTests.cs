using Assets.Scripts.Core;
using Match3Engine;
using Xunit;

// A timed level: left alone it reaches TimeUp, whose Close offers the retry and Play buys time.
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
    public void TimedLevelLeftAloneReachesTimeUpAndCloseOffersTheRetry()
    {
        using var user = new User();
        RunOutOfTime(user);
        Assert.Contains("\"+15 seconds\"", user.Look());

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
}
