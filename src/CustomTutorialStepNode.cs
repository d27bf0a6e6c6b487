using System;
using UnityEngine;

/// <summary>
/// Tutorial steps of a custom event key, counted from MinStep.
/// </summary>
[Serializable]
public class CustomTutorialStepNode
{
    [SerializeField] private string _key;
    [SerializeField] private int _minStep;

    public string Key
    {
        get { return _key; }
    }

    public int MinStep
    {
        get { return _minStep; }
    }
}
