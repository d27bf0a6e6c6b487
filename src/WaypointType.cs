/// <summary>
/// The kind of a waypoint of the garden's walking graph.
/// </summary>
public enum WaypointType
{
    Default = 0
}
