using GameDevWare.Serialization;

/// <summary>
/// Save block of the match-3 tournament's pending score.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<TournamentBlock>))]
public class TournamentBlock
{
    [ExtendedDataMember("m3t")]
    public M3TournamentSaveItem M3Tournament;
}
