/*
 * Waypoint front end: points by string id, lock refresh, per-zone path tasks and named positions.
 */
using UnityEngine;

public interface IWaypointSystem
{
    void Initialize();
    IWaypointNode GetPointById(string pointId);
    void OnLevelChanged(string levelName);
    void UpdateLockers();
    void FindPath(WaypointsZone zone, PathFindingTask task);
    Vector3 GetNamedPoint(WaypointsZone zone, string positionName);
}
