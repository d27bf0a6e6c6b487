/*
 * Covers tournaments end to end through a User session and the local server. It checks the day and
 * week tournaments fetched when the garden opens, and that a won level's points reach the day
 * score and the player's leaderboard row. It also follows the full flow of entering from the
 * garden, renaming on the rating window, and taking the reward once the server ends the
 * tournament. The xUnit output helper prints the screen where a failing assertion would need it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using M3Tournaments;
using Match3Engine;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Tournaments: from the server at the start, opened from the garden, played, rated and paid.
public class TournamentTests
{
    private readonly ITestOutputHelper _out;

    public TournamentTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static GameController Game => GameController.Instance;

    private static IDialogManager Dialogs => ManagerLocator.Get<IDialogManager>();

    [Fact]
    public void TournamentFromTheServerAtStartTakesAWonLevelsScoreIntoItsLeaderboard()
    {
        using (var user = new User())
        {
            // The garden asks for the tournaments as it opens.
            Func<M3Tournament> day = () => GameController.Instance.M3Tournaments?.GetTournamentByType(M3TournamentType.Day);
            user.Until(() => day() != null);
            IMatch3TournamentController tournaments = GameController.Instance.M3Tournaments;
            int before = day().Score;
            // The day tournament must end between 1 and 86400 seconds from now, the week one
            // within 7 times that, so neither has already ended.
            Assert.InRange(day().EndTournamentTime - DateTimeUtils.GetCurrentTime(), 1, 86400);
            Assert.InRange(tournaments.GetTournamentByType(M3TournamentType.Week).EndTournamentTime - DateTimeUtils.GetCurrentTime(), 1, 7 * 86400);

            // A player far enough for tournaments wins a level.
            StorageController.Instance.Progress.Match3Level = ResourceManager.GetTournamentSettings().minM3LevelForTournaments;
            LevelLoadController.Instance.LoadLevel(1);
            EngineLoop.Run(40);
            // Each round repaints the board, makes one drag and waits for the board to settle.
            for (var i = 0; i < 4; i++)
            {
                Match3Tests.Paint(Match3Tests.Plain);
                Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
                Match3Tests.Drag(2, 0, 3, 0);
                Match3Tests.Settle();
            }
            // The score is read only after the server has taken the result and the day score has
            // moved.
            user.Until(() => day().Score != before, 20f);
            int points = SessionAssistant.logic.TournamentPoints;
            Assert.True(points > 0);
            // The day score must rise by exactly the session's tournament points.
            Assert.Equal(before + points, day().Score);
            Assert.True(day().Position > 0);

            List<M3TournamentLeaderboard> boards = null;
            // The leaderboard arrives by callback, and boards stays null until it does.
            tournaments.GetLeaderboardData((ok, list) => boards = list);
            user.Until(() => boards != null);
            M3TournamentLeaderboard board = boards.Single(b => b.type == M3TournamentType.Day);
            Assert.Equal(day().Id, board.id);
            M3TournamentLeaderboardDTO mine = Assert.Single(board.list, row => row.mine);
            // The row marked as the player's must show the same rank and score the tournament
            // itself reports.
            Assert.Equal((day().Position, day().Score), (mine.rank, mine.score));
        }
    }

    [Fact]
    public void EligiblePlayerOpensTheTournamentPlaysSeesTheRatingAndTakesItsRewardOnceItEnds()
    {
        using var user = new User();
        // Setting level 3 before the tap lets the Tournament button open the start dialog.
        StorageController.Instance.Progress.Match3Level = 3;

        user.Tap("Tournament");
        Assert.Contains("Tournaments have begun", user.Look());
        user.Tap("TournamentStart1Dialog/Close");
        user.Wait(1);
        user.StartLevel();
        user.WinLevel();
        user.ContinueToGarden();
        // The events' windows that a won level opens in the garden closed.
        user.CloseDialogs();

        user.Tap("Tournament");
        Assert.Contains("Your first points are in", user.Look());
        user.Tap("TournamentStart2Dialog/Close");
        user.Wait(1);
        user.Tap("Tournament");
        // Waits until the rating window is up and the day score is no longer 0.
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
        // Ends the server's tournament 0. A later check shows the daily result with its Take
        // button, hence the long limit.
        user.Host.Server.EndTournament(0);
        Assert.True(user.Until(() => user.Look().Contains("[Take]"), 40f));
        _out.WriteLine(user.Look());
        Assert.Contains("Daily tournament over", user.Look());
        user.Tap("Take");
        Assert.True(user.Until(() => StorageController.Instance.Progress.Coins > coins, 10f));
        user.Wait(1);
        // The reward for this result is 500 coins.
        Assert.Equal(coins + 500, StorageController.Instance.Progress.Coins);
        Assert.False(user.Look().Contains("[Take]"));
        user.Exceptions.ForEach(_out.WriteLine);
        Assert.Empty(user.Exceptions);
    }
}
