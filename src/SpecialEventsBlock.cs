/*
 * Keeps one save record per special event id, and GetOrCreateById creates the record the first
 * time an id is requested. Every public method first runs FixNullElements, which recreates a null
 * list and drops null entries, so the id lookups never meet a null item.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// Save block of the special events, one entry per event id.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<SpecialEventsBlock>))]
public class SpecialEventsBlock
{
    [ExtendedDataMember("e")]
    public List<SpecialEventSaveItem> Events = new List<SpecialEventSaveItem>();

    public SpecialEventSaveItem GetOrCreateById(string id)
    {
        FixNullElements();
        // Find returns the first match, so a duplicate id later in the list is ignored here,
        // although RemoveById drops every copy.
        var item = Events.Find(x => x.Id == id);
        if (item == null)
        {
            item = new SpecialEventSaveItem { Id = id };
            Events.Add(item);
        }
        return item;
    }

    public void RemoveById(string id)
    {
        FixNullElements();
        Events.RemoveAll(x => x.Id == id);
    }

    public void FixNullElements()
    {
        if (Events == null)
        {
            Events = new List<SpecialEventSaveItem>();
        }
        Events.RemoveAll(x => x == null);
    }

    /// <summary>
    /// Called before each save.
    /// </summary>
    public void UpdateBlock()
    {
        FixNullElements();
    }
}
