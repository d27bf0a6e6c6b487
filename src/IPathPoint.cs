/*
 * Path point with a position and a WaypointType.
 */
using UnityEngine;

public interface IPathPoint
{
    Vector3 Position { get; }
    WaypointType WaypointType { get; }
}
