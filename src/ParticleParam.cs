using System;
using UnityEngine;

/// <summary>
/// An effect spawned at an anchor when the named animation fires its event.
/// </summary>
[Serializable]
public class ParticleParam
{
    public string animationName;
    public GameObject ps;
    public Transform particlesAnchor;
}
