using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core;
using M3Tournaments;
using Match3Engine;
using UnityEngine;
using Xunit;

public class TournamentTests
{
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
            Assert.InRange(day().EndTournamentTime - DateTimeUtils.GetCurrentTime(), 1, 86400);
            Assert.InRange(tournaments.GetTournamentByType(M3TournamentType.Week).EndTournamentTime - DateTimeUtils.GetCurrentTime(), 1, 7 * 86400);

            // A player far enough for tournaments wins a level.
            StorageController.Instance.Progress.Match3Level = ResourceManager.GetTournamentSettings().minM3LevelForTournaments;
            LevelLoadController.Instance.LoadLevel(1);
            EngineLoop.Run(40);
            for (var i = 0; i < 4; i++)
            {
                Match3Tests.Paint(Match3Tests.Plain);
                Match3Tests.Paint("....", "....", "....", "....", "....", "001023");
                Match3Tests.Drag(2, 0, 3, 0);
                Match3Tests.Settle();
            }
            user.Until(() => day().Score != before, 20f);
            int points = SessionAssistant.logic.TournamentPoints;
            Assert.True(points > 0);
            Assert.Equal(before + points, day().Score);
            Assert.True(day().Position > 0);

            List<M3TournamentLeaderboard> boards = null;
            tournaments.GetLeaderboardData((ok, list) => boards = list);
            user.Until(() => boards != null);
            M3TournamentLeaderboard board = boards.Single(b => b.type == M3TournamentType.Day);
            Assert.Equal(day().Id, board.id);
            M3TournamentLeaderboardDTO mine = Assert.Single(board.list, row => row.mine);
            Assert.Equal((day().Position, day().Score), (mine.rank, mine.score));
        }
    }
}
