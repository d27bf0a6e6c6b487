/// <summary>
/// Waypoint node: lock state, group, id, indexed neighbors and lock refresh.
/// </summary>
public interface IWaypointNode : IPathPoint
{
    bool IsLocked();
    string GetGroupId();
    int GetID();
    int GetNeighborsCount();
    IWaypointNode GetNeighbor(int index);

    void UpdateLock();
}
