using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings asset of the special events: the event items and the seconds between polls of the
/// server's event list (0 or less: no polling).
/// </summary>
public class SpecialEventSettings : ScriptableObject
{
    public List<EventItem> items = new List<EventItem>();
    public float updateEventsDelay;
}
