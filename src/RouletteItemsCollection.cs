/*
 * Holds roulette items, looked up by list index or by their asset name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "RouletteItemsCollection", menuName = "Scriptable Objects/Roulette Items Collection")]
public class RouletteItemsCollection : ScriptableObject
{
    [SerializeField]
    private List<RouletteItem> _items;

    private Dictionary<string, RouletteItem> _dict;

    public RouletteItem GetItemByIndex(int index)
    {
        return _items[index];
    }

    public RouletteItem GetItemById(string id)
    {
        if (_dict == null)
        {
            // The dictionary is built once, on first lookup. Later edits to the list are not
            // reflected, and duplicate names make ToDictionary throw.
            _dict = _items.ToDictionary(x => x.name);
        }

        // An unknown id throws KeyNotFoundException.
        return _dict[id];
    }
}
