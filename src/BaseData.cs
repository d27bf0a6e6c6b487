/*
 * Abstract base with empty virtual Update and Apply hooks for data classes to override.
 */
using UnityEngine;

public abstract class BaseData
{
    protected BaseData() { }

    public virtual void Update()
    {
    }

    public virtual void Apply()
    {
    }
}
