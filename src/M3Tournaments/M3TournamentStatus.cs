/*
 * Two tournament states: Progress and End.
 */
namespace M3Tournaments
{
    public enum M3TournamentStatus
    {
        Progress,
        End
    }
}
