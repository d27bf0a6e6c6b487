using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// Save block of rewarded-ad views: one day window of views per ad location.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<AdsHistory>))]
public class AdsHistory
{
    [ExtendedDataMember("i")]
    public List<AdsHistoryItem> Items = new List<AdsHistoryItem>();

    /// <summary>
    /// Counts a view; a location with no window, or whose day has passed, starts a new one.
    /// </summary>
    public void AddView(AdLocation location)
    {
        FixNullElements();
        var index = Items.FindIndex(x => x.Location == location);
        if (index >= 0 && !Items[index].IsExpired(0))
        {
            Items[index].AddView();
            return;
        }
        var item = new AdsHistoryItem(location, DateTimeUtils.GetCurrentTime(), 1);
        if (index >= 0)
        {
            Items[index] = item;
        }
        else
        {
            Items.Add(item);
        }
    }

    public AdsHistoryItem GetItem(AdLocation location)
    {
        FixNullElements();
        return Items.Find(x => x.Location == location);
    }

    /// <summary>
    /// Drops the location's window once the given minutes have passed, so its views count from zero.
    /// </summary>
    public void RemoveExpired(AdLocation location, int minutes)
    {
        FixNullElements();
        Items.RemoveAll(x => x.Location == location && x.IsExpired(minutes));
    }

    private void FixNullElements()
    {
        if (Items == null)
        {
            Items = new List<AdsHistoryItem>();
        }
        Items.RemoveAll(x => x == null);
    }
}
