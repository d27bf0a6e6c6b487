/*
 * Tournament durations: Day, Week and Month.
 */
namespace M3Tournaments
{
    public enum M3TournamentType
    {
        Day,
        Week,
        Month
    }
}
