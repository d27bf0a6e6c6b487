using System.Collections.Generic;

namespace M3Tournaments
{
    /// <summary>
    /// A tournament's leaderboard as the game server sends it: its rows and how many players it has.
    /// </summary>
    public class M3TournamentLeaderboard
    {
        public string id;
        public M3TournamentType type;
        public int totalCount;
        public List<M3TournamentLeaderboardDTO> list;
    }
}
