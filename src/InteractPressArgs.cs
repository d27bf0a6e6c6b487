/*
 * Interaction arguments that also carry how long a press lasted.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractPressArgs : InteractArgs
{
    public InteractPressArgs(GameObject source) : base(source)
    {
    }

    public float PressDuration { get; set; }
}
