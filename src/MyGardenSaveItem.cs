/*
 * Saves one garden entry under short keys: its Id, lock and availability flags, and integer
 * counters for pours, seed level, last pour time and rewards.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(MyGardenSaveItemSerializer))]
public class MyGardenSaveItem
{
	[ExtendedDataMember("i")]
	public string Id { get; set; }

	[ExtendedDataMember("u")]
	public bool Locked { get; set; }

	[ExtendedDataMember("a")]
	public bool IsAvailable { get; set; }

	[ExtendedDataMember("cpc")]
	public int CurrentPourCount { get; set; }

	[ExtendedDataMember("csl")]
	public int CurrentSeedLevel { get; set; }

	[ExtendedDataMember("lpt")]
	public int LastPourTime { get; set; }

	[ExtendedDataMember("crc")]
	public int CurrentRewardCount { get; set; }
}
