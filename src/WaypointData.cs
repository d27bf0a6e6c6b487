/*
 * Holds a serializable copy of a waypoint. The constructor from a scene WaypointNode copies its
 * name, position, group id, type and the quest ids of its WaypointQuestLocker components, but not
 * its neighbours or its ID. Neighbours are kept by index in neighbors_id. The neighbors list and
 * ID are not serialized, so they must be filled before GetNeighborsCount, GetNeighbor or GetID
 * give anything useful. The lock state is cached: UpdateLock asks the QuestSystem singleton, and
 * IsLocked only reads the stored result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// A waypoint kept in a ScriptableWaypointPathFinder asset: neighbours by index and the quests
/// whose completion opens it.
/// </summary>
[Serializable]
public class WaypointData : IWaypointNode
{
    public string nodeName;
    public Vector3 position;
    public string groupId;
    public WaypointType waypointType;
    public List<int> neighbors_id = new List<int>();
    public List<string> lockQuestIds = new List<string>();

    /// <summary>
    /// After loading, this list is empty until it is filled from neighbors_id. GetNeighbor indexes
    /// straight into it.
    /// </summary>
    [NonSerialized]
    public List<WaypointData> neighbors = new List<WaypointData>();

    [NonSerialized]
    public int ID;

    private bool _locked;

    public WaypointData()
    {
    }

    public WaypointData(WaypointNode node)
    {
        nodeName = node.nodeName;
        position = node.Position;
        groupId = node.GetGroupId();
        waypointType = node.waypointType;
        lockQuestIds = node.GetComponents<WaypointQuestLocker>().Select(x => x.QuestId).ToList();
    }

    public Vector3 Position
    {
        get { return position; }
    }

    public WaypointType WaypointType
    {
        get { return waypointType; }
    }

    public bool IsLocked()
    {
        return _locked;
    }

    public string GetGroupId()
    {
        return groupId;
    }

    public int GetID()
    {
        return ID;
    }

    public int GetNeighborsCount()
    {
        return neighbors.Count;
    }

    public IWaypointNode GetNeighbor(int index)
    {
        return neighbors[index];
    }

    public void UpdateLock()
    {
        // With no quest ids, Any gives false and the waypoint stays open. One uncompleted quest is
        // enough to lock it.
        _locked = lockQuestIds.Any(x => !MonoSingleton<QuestSystem>.Instance.IsQuestCompleted(x));
    }
}
