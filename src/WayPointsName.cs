/*
 * Editor context-menu tool that copies each child WaypointNode's object name into its nodeName,
 * inactive nodes included.
 */
using UnityEngine;

public class WayPointsName : MonoBehaviour
{

    [ContextMenu("RemanePoint")]
    void RemanePoint()
    {
        WaypointNode[] waypoints = GetComponentsInChildren<WaypointNode>(true);

        for (int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i].nodeName = waypoints[i].gameObject.name;
        }

    }
}
