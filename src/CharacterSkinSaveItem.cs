/*
 * Saved state of one character skin: its Id plus availability and lock flags.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(CharacterSkinSaveItemSerialzer))]
public class CharacterSkinSaveItem
{
	[ExtendedDataMember("i")]
	public string Id { get; set; }

	[ExtendedDataMember("a")]
	public bool IsAvailable { get; set; }

	[ExtendedDataMember("u")]
	public bool Locked { get; set; }
}
