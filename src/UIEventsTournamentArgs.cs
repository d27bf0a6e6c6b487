using M3Tournaments;

/// <summary>A UI event about one tournament.</summary>
public class UIEventsTournamentArgs : UIEventsArgs
{
    public M3TournamentType TournamentType;
}
