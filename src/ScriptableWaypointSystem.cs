/*
 * Waypoint system made of scriptable pathfinders indexed by zone: each zone call uses
 * waypointPathfinders[(int)zone], so the array order must match the WaypointsZone values.
 * Initialize must run before any paths or named points are requested.
 */
using System.Linq.Expressions;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "ScriptableWaypoints", menuName = "Scriptable Objects/ScriptableWaypointsSystem")]
public class ScriptableWaypointSystem : ScriptableObject, IWaypointSystem
{
    public ScriptableWaypointPathFinder[] waypointPathfinders;
    

    public ScriptableWaypointPathFinder ZonePathfinder(WaypointsZone zone)
    {
        return waypointPathfinders[(int)zone];
    }

    public void Initialize()
    {
        for (int i = 0; i < waypointPathfinders.Length; i++)
        {
            waypointPathfinders[i].Initialize();
        }
    }

    public void FindPath(WaypointsZone zone, PathFindingTask task)
    {
        waypointPathfinders[(int) zone].InsertInQueue(task);
    }

    public Vector3 GetNamedPoint(WaypointsZone zone, string positionName)
    {
        return waypointPathfinders[(int) zone].GetNamedPoint(positionName);
    }

    /// <summary>
    /// Searches the pathfinders in array order and returns the first node with that name, or null
    /// if there is none.
    /// </summary>
    public IWaypointNode GetPointById(string pointId)
    {
        for (int i = 0; i < waypointPathfinders.Length; i++)
        {
            WaypointData data = waypointPathfinders[i].Map.FirstOrDefault(x => x.nodeName == pointId);
            if (data != null)
                return data;
        }
        return null;
    }

    /// <summary>
    /// Level changes need no handling here.
    /// </summary>
    public void OnLevelChanged(string levelName)
    {
    }

    public void UpdateLockers()
    {
        for (int i = 0; i < waypointPathfinders.Length; i++)
        {
            waypointPathfinders[i].UpdateLockers();
        }
    }
}
