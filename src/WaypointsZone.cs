/// <summary>
/// Names the two waypoint zones, Garden and Street.
/// </summary>
public enum WaypointsZone
{
    Garden,
    Street
}
