/*
 * Interaction arguments that also carry how long a click lasted.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractClickArgs : InteractArgs
{
    public InteractClickArgs(GameObject source) : base(source)
    {
    }

    public float ClickDuration { get; set; }
}
