namespace M3Tournaments
{
    /// <summary>
    /// One row of a tournament leaderboard as the game server sends it.
    /// </summary>
    public class M3TournamentLeaderboardDTO
    {
        public string id;
        public string name;
        public string aid;
        public int rank;
        public int score;
        public bool mine;
    }
}
