/*
 * Keeps one record per roulette in Items, each with a queue of free spins stored as
 * RewardSourceType ints and a count of spins used. AddFreeSpin appends to the back of the queue
 * and UseSpin takes from the front, so spins are spent in the order they were granted and each one
 * reports its source. Reads skip null entries and rebuild a null list, because the block comes
 * from deserialized save data.
 */
using System.Collections.Generic;
using System.Linq;
using GameDevWare.Serialization;

/// <summary>
/// Save block of the roulettes: free spins held and spins used, by roulette id.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<RouletteBlock>))]
public class RouletteBlock
{
    [ExtendedDataMember("r")]
    public List<RouletteSaveItem> Items = new List<RouletteSaveItem>();

    public void AddFreeSpin(string rouletteId, RewardSourceType sourceType = RewardSourceType.Default)
    {
        // The source is stored as its int value so it saves as a plain number; UseSpin casts it
        // back.
        GetOrCreate(rouletteId).FreeSpins.Add((int)sourceType);
    }

    public bool IsFreeSpin(string rouletteId)
    {
        return GetFreeSpinsCount(rouletteId) > 0;
    }

    public int GetFreeSpinsCount(string rouletteId)
    {
        var item = Find(rouletteId);
        return item != null ? item.FreeSpins.Count : 0;
    }

    /// <summary>
    /// Free spins held over all roulettes.
    /// </summary>
    public int GetFreeSpinsCount()
    {
        return GetItems().Sum(x => x.FreeSpins.Count);
    }

    public IEnumerable<string> GetRouletteIds()
    {
        return GetItems().Select(x => x.Id).ToList();
    }

    public int SpinsUsed(string rouletteId)
    {
        var item = Find(rouletteId);
        return item != null ? item.SpinsUsed : 0;
    }

    /// <summary>
    /// Spends the oldest free spin and counts it as used; false when none is held.
    /// </summary>
    public bool UseSpin(string rouletteId, out RewardSourceType sourceType)
    {
        sourceType = RewardSourceType.Default;
        var item = Find(rouletteId);
        if (item == null || item.FreeSpins.Count == 0)
        {
            return false;
        }
        // FreeSpins[0] is the earliest grant; for example, a queue [1, 0] returns Purchase, leaves
        // [0] and raises SpinsUsed by one.
        sourceType = (RewardSourceType)item.FreeSpins[0];
        item.FreeSpins.RemoveAt(0);
        item.SpinsUsed++;
        return true;
    }

    private IEnumerable<RouletteSaveItem> GetItems()
    {
        if (Items == null)
        {
            // A save without this list can deserialize Items as null; recreating it here keeps the
            // Add in GetOrCreate from failing.
            Items = new List<RouletteSaveItem>();
        }
        return Items.Where(x => x != null);
    }

    private RouletteSaveItem Find(string rouletteId)
    {
        // Returns the first match, so a duplicate id further down the list is never read.
        return GetItems().FirstOrDefault(x => x.Id == rouletteId);
    }

    private RouletteSaveItem GetOrCreate(string rouletteId)
    {
        var item = Find(rouletteId);
        if (item == null)
        {
            item = new RouletteSaveItem { Id = rouletteId };
            Items.Add(item);
        }
        // A loaded record can carry a null list; it is created before the caller adds a spin.
        if (item.FreeSpins == null)
        {
            item.FreeSpins = new List<int>();
        }
        return item;
    }
}
