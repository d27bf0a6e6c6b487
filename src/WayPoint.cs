using UnityEngine;

/// <summary>
/// A point an animal walks or flies to, and how long it rests there.
/// </summary>
[System.Serializable]
public class WayPoint
{
    public Vector3 wayPoint;
    public float pauseTime;
}
