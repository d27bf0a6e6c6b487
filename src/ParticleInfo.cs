using System;
using UnityEngine;

/// <summary>
/// Where a building piece's particle system sits under its parent.
/// </summary>
[Serializable]
public class ParticleInfo
{
    public Transform parentObj;
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 scale;
}
