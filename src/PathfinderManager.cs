using UnityEngine;

/// <summary>
/// The garden's navigation object: one WaypointPathfinder a zone, in WaypointsZone order. It
/// outlives scene loads; the waypoint system hides it in the match-3 scene.
/// </summary>
public class PathfinderManager : MonoBehaviour
{
    public static PathfinderManager Instance { get; private set; }

    public WaypointPathfinder[] waypointPathfinders;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (var pathfinder in waypointPathfinders)
        {
            pathfinder.Initialize();
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public WaypointPathfinder ZonePathfinder(WaypointsZone zone)
    {
        return waypointPathfinders[(int)zone];
    }

    public void UpdateLockers()
    {
        foreach (var pathfinder in waypointPathfinders)
        {
            pathfinder.UpdateLockers();
        }
    }
}
