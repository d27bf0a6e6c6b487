/*
 * Implements the waypoint system on top of the scene pathfinders held by PathfinderManager.
 * Initialize instantiates the navigation points prefab only when no manager exists, and the other
 * calls forward to the manager or to a zone's pathfinder.
 */
using System.Linq;
using UnityEngine;

public class GameobjectWaypointSystem : IWaypointSystem
{
    /// <summary>
    /// Searches each pathfinder's map in order and returns the first node with that name, or null
    /// if there is none.
    /// </summary>
    public IWaypointNode GetPointById(string pointId)
    {
        foreach (var waypointPathfinder in PathfinderManager.Instance.waypointPathfinders)
        {
            WaypointNode wp = waypointPathfinder.Map.FirstOrDefault(x => x.nodeName == pointId);
            if (wp != null)
                return wp;
        }

        return null;
    }

    

    public void Initialize()
    {
        if (PathfinderManager.Instance == null)
        {
            GameObject go = ResourceManager.GetNavigationPoints();
            Object.Instantiate(go, Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// Hides navigation in Match3Scene and shows it in GardenScene. Any other level leaves it as it
    /// is.
    /// </summary>
    public void OnLevelChanged(string levelName)
    {
        if ("Match3Scene".Equals(levelName))
        {
            PathfinderManager.Instance.gameObject.SetActive(false);
        }
        else if ("GardenScene".Equals(levelName))
        {
            PathfinderManager.Instance.gameObject.SetActive(true);
        }
    }

    public void UpdateLockers()
    {
        PathfinderManager.Instance.UpdateLockers();
    }

    public void FindPath(WaypointsZone zone, PathFindingTask task)
    {
        PathfinderManager.Instance.ZonePathfinder(zone).InsertInQueue(task.startPosition, task.endPosition, task.storeRef);
    }

    public Vector3 GetNamedPoint(WaypointsZone zone, string positionName)
    {
        return PathfinderManager.Instance.ZonePathfinder(zone).GetNamedPoint(positionName);
    }
}
