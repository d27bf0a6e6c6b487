using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of a StageNode asset: its name and weight, and the actions and conditions it runs
/// (ScActionBase and ScConditionBase assets).
/// </summary>
[Serializable]
public class ActionNode
{
    public string stageName;
    public int weight;
    public bool isActive;
    public List<ScriptableObject> actions = new List<ScriptableObject>();
}
