using System;
using UnityEngine;

/// <summary>One start-window variant of UIMatch3LevelWindowImpl: the window asset for a window type.</summary>
[Serializable]
public class Models
{
    public WindowType Type;
    public ScriptableObject Window;
}
