using System;
using UnityEngine;

/// <summary>
/// One step of a tutorial object: what it shows, where the mask and text box go, its text and
/// how long it stays before moving on by itself (0 or less: until clicked).
/// </summary>
[Serializable]
public class FUEObjectStage
{
    public GameObject root;
    public Transform circleMask;
    public RectTransform textBoxTarget;
    public string localizationTextKey;
    public AliceFUESide aliceSide;
    public float maxTime;
}
