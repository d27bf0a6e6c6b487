/*
 * Stores a waypoint graph as an asset. Fill copies the nodes of a scene pathfinder into
 * WaypointData, recording neighbours as array indices so the graph can be saved. At runtime,
 * Initialize rebuilds the neighbour references from those indices, sets each ID to its array
 * index, indexes the named nodes and creates the A* search. Initialize must therefore run before
 * any path or named-point query. InsertInQueue computes paths at once and hands them to the task's
 * callback.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableWaypointPathFinder", menuName = "Scriptable Objects/ScriptableWaypointPathFinder")]
public class ScriptableWaypointPathFinder : ScriptableObject, IWaypointPathfinder
{
    public WaypointMethod SearchMethod = WaypointMethod.ClosestWaypoint;

    /// <summary>
    /// Filled by Initialize. When two nodes share a name, the first one is kept and the second is
    /// logged.
    /// </summary>
    public Dictionary<string, WaypointData> NamedNodes = new Dictionary<string, WaypointData>();

    private List<QueuePath> queue = new List<QueuePath>();

    public List<string> DisallowedTags;

    public WaypointData[] Map;

    AStar _aStar;

    public void Initialize()
    {
        _aStar = new AStar(this);
        for (var i = 0; i < Map.Length; i++)
        {
            Map[i].neighbors = new List<WaypointData>();
            for (var j = 0; j < Map[i].neighbors_id.Count; j++)
            {
                // neighbors_id holds indices into Map, as written by Fill.
                Map[i].neighbors.Add(Map[Map[i].neighbors_id[j]]);
            }

            // Making ID equal the array index is what lets GetById return Map[ID].
            Map[i].ID = i;

            // Nodes with an empty name are not indexed.
            if (Map[i].nodeName != string.Empty)
            {
                try
                {
                    NamedNodes.Add(Map[i].nodeName, Map[i]);
                }
                catch (ArgumentException)
                {
                    Console.WriteLine("WaypointNode with name \"" + Map[i].nodeName + "\" already exists.");
                }
            }
        }
    }

    public Vector3 GetNamedPoint(string name)
    {
        // An unknown name throws KeyNotFoundException.
        WaypointData wp = NamedNodes[name];
        return wp.position;
    }

    /// <summary>
    /// With transitional positions, it chains A* legs start→t0→…→tn→end; for example, two
    /// transitional points give three legs joined into one path. Without them, a single leg is
    /// used. Either way, storeRef receives the path before this returns.
    /// </summary>
    public void InsertInQueue(PathFindingTask task)
    {
        if (task.transitionalPositions != null && task.transitionalPositions.Count > 0)
        {
            List<IPathPoint> path = _aStar.FindPath(task.startPosition, task.transitionalPositions[0]);
            for (int i = 0; i < task.transitionalPositions.Count - 1; i++)
            {
                AppendPath(path, _aStar.FindPath(task.transitionalPositions[i], task.transitionalPositions[i + 1]));
            }
    
            AppendPath(path, _aStar.FindPath(task.transitionalPositions[task.transitionalPositions.Count-1], task.endPosition));
    
            task.storeRef(path);
        } 
        else
        {
            List<IPathPoint> path = _aStar.FindPath(task.startPosition, task.endPosition);
            
            task.storeRef(path);
        }
        
    }

    /// <summary>
    /// Appends every point of path2 except its first one.
    /// </summary>
    void AppendPath(List<IPathPoint> path1, List<IPathPoint> path2)
    {
        for (int i = 1; i < path2.Count; i++)
        {
            path1.Add(path2[i]);
        }
    }

    /// <summary>
    /// The first pass gives each source node its index as ID, so the second pass can record
    /// neighbours by index. Null neighbours are dropped.
    /// </summary>
    public void Fill(WaypointPathfinder waypointPathfinder)
    {
        waypointPathfinder.InitializeWaypoints();

        DisallowedTags = new List<string>(waypointPathfinder.DisallowedTags);

        Map = new WaypointData[waypointPathfinder.Map.Length];
        for (var i = 0; i < waypointPathfinder.Map.Length; i++)
        {
            waypointPathfinder.Map[i].ID = i;
        }

        for (var i = 0; i < waypointPathfinder.Map.Length; i++)
        {
            WaypointNode wp = waypointPathfinder.Map[i];
            Map[i] = new WaypointData(wp);
            Map[i].neighbors_id = new List<int>();
            for (int j = 0; j < wp.neighbors.Count; j++)
            {
                if (wp.neighbors[j] != null)
                {
                    Map[i].neighbors_id.Add(wp.neighbors[j].ID);
                }
            }
        }

        SearchMethod = waypointPathfinder.SearchMethod;
    }

    public WaypointMethod GetSearchMethod()
    {
        return SearchMethod;
    }

    public IEnumerable<IWaypointNode> GetNodes()
    {
        return Map;
    }

    /// <summary>
    /// Throws for an ID outside the map.
    /// </summary>
    public IWaypointNode GetById(int ID)
    {
        return Map[ID];
    }

    /// <summary>
    /// Does nothing before Map has been filled.
    /// </summary>
    public void UpdateLockers()
    {
        if (Map == null)
            return;

        for (int i = 0; i < Map.Length; i++)
        {
            Map[i].UpdateLock();
        }
    }
}
