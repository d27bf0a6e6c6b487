/// <summary>
/// Lists the ways of searching waypoints; ClosestWaypoint is the only one.
/// </summary>
public enum WaypointMethod
{
    ClosestWaypoint
}
