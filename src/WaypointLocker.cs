using UnityEngine;

/// <summary>
/// Closes the waypoint it sits on until IsEnabled turns true.
/// </summary>
public abstract class WaypointLocker : MonoBehaviour
{
    public abstract bool IsEnabled();
}
