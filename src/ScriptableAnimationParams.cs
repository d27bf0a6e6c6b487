using UnityEngine;

/// <summary>
/// What a building transition hands to each of its scriptable animations.
/// </summary>
public class ScriptableAnimationParams
{
    public GameObject particle;
}
