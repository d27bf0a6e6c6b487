/*
 * A pooled container of neighbor entries that rebuilds from scratch. Each list update clears all
 * items, adds every given neighbor keyed by its numeric Id as text, and then runs the base update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UINeighborsContainer : UIContainerWithPool<UINeighbor, Neighbor>
{
    public void UpdateContainer(IEnumerable<Neighbor> list)
    {
        ClearAllItems();
        foreach (var origin in list)
        {
            Add(origin,false);
        }
        UpdateContainer();
    }

    public void ClearAllItems()
    {
        Clear();
    }

    /// <summary>
    /// Key to use to store object in internal map
    /// </summary>
    protected override string GetKey(Neighbor origin)
    {
        return origin.Id.ToString();
    }
}
