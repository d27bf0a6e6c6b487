using System;
using UnityEngine;

/// <summary>
/// One variant of a level in an A/B test group.
/// </summary>
[Serializable]
public class ABLevelAsset
{
    public int levelId;
    public int variant;
    public TextAsset level;
}
