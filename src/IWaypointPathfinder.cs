/*
 * Pathfinder over waypoint nodes: setup, lock refresh, search method, node list and lookup by id.
 */
using System.Collections.Generic;

public interface IWaypointPathfinder
{
    void Initialize();
    void UpdateLockers();

    WaypointMethod GetSearchMethod();

    IEnumerable<IWaypointNode> GetNodes();
    IWaypointNode GetById(int ID);
}
