using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path request: the waypoint system finds the way from start through the transitional
/// positions to the end and hands it to storeRef.
/// </summary>
public class PathFindingTask
{
    public Vector3 startPosition;
    public Vector3 endPosition;
    public List<Vector3> transitionalPositions;
    public Action<List<IPathPoint>> storeRef;
}
