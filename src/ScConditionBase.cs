using System.Xml;
using UnityEngine;

/// <summary>
/// A condition of a stage: Update evaluates it, GetState reads the result.
/// </summary>
public class ScConditionBase : ScriptableObject
{
    protected bool _state;

    public virtual ScConditionBase GetActionCondition()
    {
        return this;
    }

    public virtual void Update()
    {
    }

    public bool GetState()
    {
        return _state;
    }

    public virtual bool ReadXml(XmlReader subtree)
    {
        return true;
    }
}
