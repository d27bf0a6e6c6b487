/*
 * Searches paths over the WaypointNodes under this object. InitializeWaypoints gathers them into
 * Map and sets each node's ID to its index, so GetById can map an ID back to its node. Initialize
 * then builds the AStar over this object; the first InsertInQueue does this on demand. Node locks
 * change only when UpdateLockers is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The waypoints of one zone as scene objects (its child WaypointNodes), searched with AStar.
/// </summary>
public class WaypointPathfinder : MonoBehaviour, IWaypointPathfinder
{
    public WaypointMethod SearchMethod = WaypointMethod.ClosestWaypoint;
    public List<string> DisallowedTags = new List<string>();
    public WaypointNode[] Map;

    private AStar _aStar;

    public void InitializeWaypoints()
    {
        // Passing true includes inactive children, so disabled nodes are numbered too.
        Map = GetComponentsInChildren<WaypointNode>(true);
        for (int i = 0; i < Map.Length; i++)
        {
            Map[i].ID = i;
        }
    }

    public void Initialize()
    {
        InitializeWaypoints();
        // Calling Initialize again renumbers Map and replaces the AStar.
        _aStar = new AStar(this);
    }

    public void InsertInQueue(Vector3 start, Vector3 end, Action<List<IPathPoint>> storeRef)
    {
        if (_aStar == null)
            Initialize();
        // Nothing is queued: the search runs at once, and storeRef receives the result before this
        // method returns.
        storeRef(_aStar.FindPath(start, end));
    }

    public Vector3 GetNamedPoint(string name)
    {
        // First throws InvalidOperationException when no node has this name; if several nodes
        // share the name, the lowest index wins.
        return Map.First(x => x.nodeName == name).Position;
    }

    public void UpdateLockers()
    {
        foreach (var node in Map)
        {
            node.UpdateLock();
        }
    }

    public WaypointMethod GetSearchMethod()
    {
        return SearchMethod;
    }

    public IEnumerable<IWaypointNode> GetNodes()
    {
        return Map;
    }

    public IWaypointNode GetById(int ID)
    {
        // ID is an index into Map, as assigned by InitializeWaypoints.
        return Map[ID];
    }
}
