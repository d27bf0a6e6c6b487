/*
 * Represents a waypoint placed in the scene. Its position follows the transform, and its
 * neighbours are object references set on the component. Its group id comes from the nearest
 * WaypointSearchGroup among its parents, or is an empty string when there is none. The lock state
 * is cached and changes only when UpdateLock re-reads the WaypointLocker components on the same
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A waypoint of the scene's navigation object; its lockers close it while any is not enabled.
/// </summary>
public class WaypointNode : MonoBehaviour, IWaypointNode
{
    public string nodeName;
    public List<WaypointNode> neighbors = new List<WaypointNode>();
    public WaypointType waypointType;

    /// <summary>
    /// InitializeWaypoints in WaypointPathfinder sets this to the node's index in Map, so it stays
    /// 0 until that runs.
    /// </summary>
    [System.NonSerialized]
    public int ID;

    private bool _locked;

    public Vector3 Position
    {
        get { return transform.position; }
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
        var group = GetComponentInParent<WaypointSearchGroup>();
        return group != null ? group.Id : string.Empty;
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
        // The reset comes first so that a node with no lockers is open; one locker that is not
        // enabled locks it.
        _locked = false;
        foreach (var locker in GetComponents<WaypointLocker>())
        {
            _locked |= !locker.IsEnabled();
        }
    }
}
