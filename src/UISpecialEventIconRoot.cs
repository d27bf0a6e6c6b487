using System;
using UnityEngine;

/// <summary>
/// A place on the game screen for event icons whose anchor matches.
/// </summary>
[Serializable]
public class UISpecialEventIconRoot
{
    public string anchor;
    public Transform root;
}
