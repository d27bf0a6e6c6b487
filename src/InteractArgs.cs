/*
 * Event arguments for an interaction: the source object, fixed at construction, plus optional
 * pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractArgs
{
    public InteractArgs(GameObject source)
    {
        Source = source;
    }

    public GameObject Source { get; private set; }

    public PointerEventData PointerData { get; set; }
}
