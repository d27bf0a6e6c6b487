using System.Linq;
using Assets.Scripts.Core;
using Match3Engine;
using Xunit;
using Xunit.Abstractions;

// Issue 23, the rest: tournaments opened from the garden, played, rated and paid; a challenge level lost; streaks.
public class Issue23bTests
{
    private readonly ITestOutputHelper _out;

    public Issue23bTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static GameController Game => GameController.Instance;

    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    // The level's tutorial text (if any) closed, then three of a goal's colour (level 3: berries 3 and 4) lined up by
    // each drag until the level is won.
    private static void WinLevel(User user)
    {
        user.Wait(2);
        if (user.Look().Contains("[Tap]"))
        {
            user.Tap("FUEPlayer/Tap");
            user.Wait(1);
        }
        string[] rows = { "330312", "440412" };
        for (int i = 0; i < 30 && !SessionAssistant.logic.IsFinished; i++)
        {
            Match3Tests.Paint(Match3Tests.Plain);
            Match3Tests.Paint("....", "....", "....", "....", "....", rows[i % 2]);
            user.Drag(2, 0, 3, 0);
            user.Wait(3);
        }
        Assert.True(SessionAssistant.logic.IsFinished);
    }

    // Back in the garden, with whatever a won level opens there closed.
    private static void BackInGarden(User user)
    {
        for (int i = 0; i < 30 && !user.Look().Contains("[Continue]"); i++)
        {
            user.Wait(1);
        }
        user.Tap("Continue");
        Assert.True(user.Until(User.InGarden, 30f));
        user.Wait(3);
        for (int i = 0; i < 5 && Dialogs.HasOpenedDialogs(); i++)
        {
            string look = user.Look();
            user.Tap(look.Contains("[Next]") ? "Next" : "Close");
            user.Wait(2);
        }
    }

    [Fact]
    public void EligiblePlayerOpensTheTournamentPlaysSeesTheRatingAndTakesItsRewardOnceItEnds()
    {
        using var user = new User();
        StorageController.Instance.Progress.Match3Level = 3;

        user.Tap("Tournament");
        Assert.Contains("Tournaments have begun", user.Look());
        user.Tap("TournamentStart1Dialog/Close");
        user.Wait(1);
        user.Tap("Play");
        user.Tap("Match3LevelDialog/Play");
        WinLevel(user);
        BackInGarden(user);

        user.Tap("Tournament");
        Assert.Contains("Your first points are in", user.Look());
        user.Tap("TournamentStart2Dialog/Close");
        user.Wait(1);
        user.Tap("Tournament");
        Assert.True(user.Until(() => user.Look().Contains("[EditName]") && !Game.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Day).Score.Equals(0), 10f));
        user.Wait(1);
        int score = Game.M3Tournaments.GetTournamentByType(M3Tournaments.M3TournamentType.Day).Score;
        _out.WriteLine(user.Look());
        Assert.True(score > 0);
        // The rating shows the rank once the server's leaderboard has come.
        Assert.True(user.Until(() => user.Look().Contains($"\"1\" \"Player\" \"{score}\""), 10f));

        // The player's name on the leaderboard: none is refused, the one typed comes back from the server.
        user.Tap("EditName");
        user.Tap("UserInputDialog/Ok");
        Assert.NotNull(Dialogs.GetDialogByName<BaseDialog>("UserInputDialog"));
        user.Type("UserInputDialog/Input", "Gardener");
        user.Tap("UserInputDialog/Ok");
        Assert.True(user.Until(() => user.Look().Contains($"\"1\" \"Gardener\" \"{score}\""), 10f));
        Assert.Null(Dialogs.GetDialogByName<BaseDialog>("UserInputDialog"));

        user.Tap("TournamentRatingWindow/Close");
        user.Wait(1);
        Assert.False(Dialogs.HasOpenedDialogs());

        // The day's tournament ends; the next check brings its result.
        int coins = StorageController.Instance.Progress.Coins;
        user.Host.Server.EndTournament(0);
        Assert.True(user.Until(() => user.Look().Contains("[Take]"), 40f));
        _out.WriteLine(user.Look());
        Assert.Contains("Daily tournament over", user.Look());
        user.Tap("Take");
        Assert.True(user.Until(() => StorageController.Instance.Progress.Coins > coins, 10f));
        user.Wait(1);
        Assert.Equal(coins + 500, StorageController.Instance.Progress.Coins);
        Assert.False(user.Look().Contains("[Take]"));
        user.Exceptions.ForEach(_out.WriteLine);
        Assert.Empty(user.Exceptions);
    }
}
