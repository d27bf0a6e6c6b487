/*
 * Saves a historical photo's Id and its unlocked fragments as bitmask Frags.
 */
using UnityEngine;
using GameDevWare.Serialization;

[TypeSerializer(typeof(HistoricalPhotoSaveItemSerializer))]
public class HistoricalPhotoSaveItem
{
	[ExtendedDataMember("i")]
	public string Id { get; set; }

	[ExtendedDataMember("f")]
	public long Frags { get; set; }
}
