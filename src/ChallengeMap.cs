using System;
using UnityEngine;

/// <summary>
/// Where a daily challenge's level circle and the track leading to it sit on the challenge map.
/// </summary>
[Serializable]
public class ChallengeMap
{
    public Vector2 circlePos;
    public Vector2 trackPos;
}
