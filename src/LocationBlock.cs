/*
 * Saves and restores buildings grouped by state into sub-blocks, one for Built and one for
 * Customizeable on first save. UpdateData rebuilds each sub-block from GameController's buildings
 * as compact LocationSaveItem2 records of save id, skin index and a bitmask of bought skins;
 * ApplyData finds each saved building by save id and restores its purchased skins, state and
 * current skin. Sub-blocks are applied Built first, then Customizeable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDevWare.Serialization;
using JetBrains.Annotations;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<LocationBlock>))]
public class LocationBlock : ISavesData
{
    [ExtendedDataMember("s")]
    public List<LocationSubBlock> SubBlocks { get; set; }

    public void ApplyData()
    {
        if (SubBlocks == null)
            return;

        ApplyData(Building.State.Built);
        ApplyData(Building.State.Customizeable);
    }

    private void ApplyData(Building.State state)
    {
        var sb = SubBlocks.FirstOrDefault(x => x.State == state);
        if (sb == null)
            return;

        for (var i = 0; i < sb.Buildings.Count; i++)
        {
            var item = sb.Buildings[i];

            // Saved ids with no matching building are skipped.
            var building = MonoSingleton<GameController>.Instance.Locations.GetBuildingBySaveID(item.SaveId);
            if (building != null)
            {
                // Bits only mark skins as purchased; a skin already purchased whose bit is clear
                // stays purchased.
                if (item.BoughtSkins != 0)
                {
                    foreach (var skin in building.SkinOptions.Values)
                    {
                        // Skin Index k maps to bit k, so a BoughtSkins of 5 marks the skins with
                        // Index 0 and 2.
                        var flag = 1 << skin.Index;
                        if ((item.BoughtSkins & flag) == flag)
                            skin.Purchased = true;
                    }
                }

                building.SetInitialState(state);
                building.SetInitialSkin(item.CurrentSkin);
            }
        }
    }

    public void UpdateData()
    {
        if (SubBlocks == null)
        {
            SubBlocks = new List<LocationSubBlock>();
            SubBlocks.Add(new LocationSubBlock { State = Building.State.Built, Buildings = new List<LocationSaveItem2>() });
            SubBlocks.Add(new LocationSubBlock { State = Building.State.Customizeable, Buildings = new List<LocationSaveItem2>() });
        }

        for (var i = 0; i < SubBlocks.Count; i++)
        {
            var sb = SubBlocks[i];
            UpdateData(sb);
        }
    }

    private void UpdateData(LocationSubBlock sb)
    {
        // Each building is written only into the sub-block matching its current state; buildings
        // in a state without a sub-block are not saved.
        sb.Buildings.Clear();
        foreach (var item in MonoSingleton<GameController>.Instance.Locations.GetBuildings())
        {
            var building = item.Value;
            if (building.CurrentState != sb.State)
                continue;

            // A building without a current skin has no skin index to store, so it is left out of
            // the save and logged.
            if (building.CurrentSkin == null)
            {
                Debug.LogErrorFormat("Building with id {0} has null skin, ignore save", building.buildingName);
                continue;
            }

            var saveItem = new LocationSaveItem2();
            saveItem.SaveId = building.saveId;
            var skin = building.GetCurrentBuildingSkin();
            saveItem.CurrentSkin = skin.Index;

            foreach (var skinOption in building.SkinOptions.Values)
            {
                if (skinOption.Purchased)
                {
                    var flag = 1 << skinOption.Index;
                    saveItem.BoughtSkins |= flag;
                }
            }

            sb.Buildings.Add(saveItem);
        }
    }
}

[TypeSerializer(typeof(ExtendedSaveItemSerializer<LocationSubBlock>))]
public class LocationSubBlock
{
    /// <summary>
    /// The state enum is stored as its int value.
    /// </summary>
    [ExtendedDataMember("s", typeof(int))]
    public Building.State State { get; set; }

    [ExtendedDataMember("b")]
    public List<LocationSaveItem2> Buildings { get; set; }
}

/// <summary>
/// Each property carries an array position, 0 to 2, for ClassToArraySerializer.
/// </summary>
[TypeSerializer(typeof(ClassToArraySerializer<LocationSaveItem2>))]
public class LocationSaveItem2
{
    [SerializeArrayIndex(0)]
    public int SaveId { get; set; }

    [SerializeArrayIndex(1)]
    public int CurrentSkin { get; set; }

    [SerializeArrayIndex(2)]
    public int BoughtSkins { get; set; }
}
