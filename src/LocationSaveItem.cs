/*
 * Keyed save record for one building: its name, current skin name, state written through
 * IntExtDataMember, and a list of saved skin entries.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDevWare.Serialization;

[TypeSerializer(typeof(LocationSaveItemSerializer))]
public class LocationSaveItem
{
    [ExtendedDataMember("name")]
    public string Name { get; set; }

    [ExtendedDataMember("currentskin")]
	public string CurrentSkin { get; set; }

    [IntExtDataMember("state")]
	public Building.State State { get; set; }

    [ExtendedDataMember("Skins")]
    public List<LocationSkinSaveItem> Skins { get; set; }
}
