using UnityEngine;

/// <summary>
/// Where and how a building particle effect emits.
/// </summary>
public struct PSEmitParams
{
    public Color startColor;
    public ParticleSystemShapeType shapeType;
    public float radius;
    public Vector3 position;
}
