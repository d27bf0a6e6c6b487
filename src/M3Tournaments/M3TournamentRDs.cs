/*
 * Plain data classes for tournament requests and replies: a tournament list, a finish id, a name,
 * a leaderboard flag, posted score data and a status result.
 */
using System.Collections.Generic;

namespace M3Tournaments
{
    public class M3TournamentRD
    {
        public List<M3TournamentDTO> m3TournamentsData;
    }
    
    public class M3TournamentFinishRD
    {
        public string id;
    }

    public class M3TournamentNameRD
    {
        public string name;
    }

    public class M3TournamentLeaderboardRD
    {
        public bool isAllUsers;
    }

    public class M3PostScoreDTO
    {
        public string prevScores;
        public int add;
    }

    public class M3PostScoreState
    {
        public bool status;
    }
}
