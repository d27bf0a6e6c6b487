/*
 * Stores boosters and resources as lists. A booster is matched by GetBoosterType and a resource by
 * Id. An entry is created on first add and found by a linear search. The lookups dereference every
 * entry, so Fix must have made both lists non-null and free of null items before they are used.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// Save block of booster counts and cross-currency amounts.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<GameResourcesBlock>))]
public class GameResourcesBlock
{
    /// <summary>
    /// "b" and "r" are the JSON keys that ExtendedSaveItemSerializer writes.
    /// </summary>
    [ExtendedDataMember("b")]
    public List<BoostsV3SaveItem> Boosters = new List<BoostsV3SaveItem>();

    [ExtendedDataMember("r")]
    public List<GameResource> Resources = new List<GameResource>();

    public void Fix()
    {
        if (Boosters == null)
        {
            Boosters = new List<BoostsV3SaveItem>();
        }
        if (Resources == null)
        {
            Resources = new List<GameResource>();
        }
        Boosters.RemoveAll(x => x == null);
        Resources.RemoveAll(x => x == null);
    }

    public bool ContainsBooster(BoosterType type)
    {
        return GetBoosterCount(type) > 0;
    }

    /// <summary>
    /// A negative amount subtracts, and nothing stops it going below zero. For example, a count of
    /// 1 plus -3 gives -2.
    /// </summary>
    public void AddBooster(BoosterType type, int amount)
    {
        var item = Boosters.Find(x => x.GetBoosterType() == type);
        if (item == null)
        {
            item = new BoostsV3SaveItem { Type = (int)type };
            Boosters.Add(item);
        }
        item.Count += amount;
    }

    public int GetBoosterCount(BoosterType type)
    {
        var item = Boosters.Find(x => x.GetBoosterType() == type);
        return item != null ? item.Count : 0;
    }

    /// <summary>
    /// Spends one booster; false when there is none.
    /// </summary>
    public bool UseBooster(BoosterType type)
    {
        var item = Boosters.Find(x => x.GetBoosterType() == type);
        // A count of zero or below refuses, so a negative count is never spent.
        if (item == null || item.Count <= 0)
        {
            return false;
        }
        item.Count--;
        return true;
    }

    public bool IsAnyBoosterExists()
    {
        return Boosters.Exists(x => x.Count > 0);
    }

    public int GetResourceAmount(CrossCurrency type)
    {
        // A currency with no entry reads as 0.
        var item = Resources.Find(x => x.Id == type);
        return item != null ? item.Amount : 0;
    }

    public void AddResources(CrossCurrency type, int amount)
    {
        var item = Resources.Find(x => x.Id == type);
        if (item == null)
        {
            item = new GameResource(type);
            Resources.Add(item);
        }
        // There is no lower bound here, so callers check the balance before taking.
        item.Amount += amount;
    }
}
