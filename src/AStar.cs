/*
 * Finds a walking route between two world positions over a waypoint graph. FindPath snaps each end
 * to the nearest unlocked node with Closest, runs Search between those two nodes, and frames the
 * node route with the raw start and end positions. Search is A* that uses straight-line distance
 * both as the step cost and as the estimate to the goal. Its dictionaries live only for one call,
 * so an AStar keeps no state beyond the pathfinder and can be reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* over the unlocked nodes of a pathfinder. A path runs from the start position to the node
/// closest to it, along the nodes to the node closest to the end, and on to the end position.
/// </summary>
public class AStar
{
    private class PathPoint : IPathPoint
    {
        public Vector3 Position { get; set; }
        public WaypointType WaypointType { get; set; }
    }

    private readonly IWaypointPathfinder _pathfinder;

    public AStar(IWaypointPathfinder pathfinder)
    {
        _pathfinder = pathfinder;
    }

    public List<IPathPoint> FindPath(Vector3 start, Vector3 end)
    {
        // The start and end points are added in every case, so with no unlocked node or no route
        // the path is just these two points.
        var path = new List<IPathPoint> { new PathPoint { Position = start } };
        IWaypointNode from = Closest(start);
        IWaypointNode to = Closest(end);
        if (from != null && to != null)
        {
            path.AddRange(Search(from, to));
        }
        path.Add(new PathPoint { Position = end });
        return path;
    }

    private IWaypointNode Closest(Vector3 position)
    {
        IWaypointNode best = null;
        float bestDistance = float.MaxValue;
        foreach (var node in _pathfinder.GetNodes())
        {
            // Squared distance ranks nodes the same way as true distance without a square root.
            // Locked nodes never win, so null means every node is locked or there are none.
            float distance = (node.Position - position).sqrMagnitude;
            if (!node.IsLocked() && distance < bestDistance)
            {
                best = node;
                bestDistance = distance;
            }
        }
        return best;
    }

    private List<IPathPoint> Search(IWaypointNode from, IWaypointNode to)
    {
        var cost = new Dictionary<int, float> { { from.GetID(), 0f } };
        var cameFrom = new Dictionary<int, IWaypointNode>();
        var open = new List<IWaypointNode> { from };
        var closed = new HashSet<int>();
        while (open.Count > 0)
        {
            // Picks the open node with the lowest known cost plus straight-line distance to the
            // goal, and on a tie keeps the earlier node. Example: cost 4 with 3 left (7) beats
            // cost 2 with 6 left (8).
            IWaypointNode current = open[0];
            foreach (var node in open)
            {
                if (cost[node.GetID()] + Vector3.Distance(node.Position, to.Position) < cost[current.GetID()] + Vector3.Distance(current.Position, to.Position))
                    current = node;
            }
            if (current.GetID() == to.GetID())
                break;
            open.Remove(current);
            closed.Add(current.GetID());
            for (int i = 0; i < current.GetNeighborsCount(); i++)
            {
                IWaypointNode next = current.GetNeighbor(i);
                if (next == null || next.IsLocked() || closed.Contains(next.GetID()))
                    continue;
                float nextCost = cost[current.GetID()] + Vector3.Distance(current.Position, next.Position);
                float known;
                // Only a strictly cheaper route replaces a known one, so among equal-cost routes
                // the first parent found stays.
                if (cost.TryGetValue(next.GetID(), out known) && known <= nextCost)
                    continue;
                cost[next.GetID()] = nextCost;
                cameFrom[next.GetID()] = current;
                if (!open.Contains(next))
                    open.Add(next);
            }
        }

        var result = new List<IPathPoint>();
        // The goal has no cost only if it was never reached, and then an empty list comes back.
        if (!cost.ContainsKey(to.GetID()))
            return result;
        // Walks parents back from the goal until the start node, which has no parent. Inserting at
        // the front leaves the list in start-to-goal order.
        for (IWaypointNode node = to; node != null; node = cameFrom.TryGetValue(node.GetID(), out var prev) ? prev : null)
            result.Insert(0, node);
        return result;
    }
}
