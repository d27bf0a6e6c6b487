/*
 * Saves tournament progress under one-letter keys: two counters, previous scores as a string, and
 * a frozen flag.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<M3TournamentSaveItem>))]
public class M3TournamentSaveItem
{
	[ExtendedDataMember("a")]
	public int Add { get; set; }

	[ExtendedDataMember("l")]
	public int Levels { get; set; }

	[ExtendedDataMember("p")]
	public string PrevScores { get; set; }

	[ExtendedDataMember("f")]
	public bool Frozen { get; set; }
}
