/*
 * Data holder pairing the received score and depositor flag with separate day, week and month
 * intermediate results.
 */
namespace GameUtils
{
    public class TournamentScoreData
    {
        public TournamentIntermediateResultData DayIntermediateRD;
        public TournamentIntermediateResultData WeekIntermediateRD;
        public TournamentIntermediateResultData MonthIntermediateRD;

        public int scoreReceived;
        public bool isDepositor;
    }
}
