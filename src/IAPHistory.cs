/*
 * Keeps the player's purchase history as a serializable save block. Purchases live in a dictionary
 * keyed by history key. OnSerialize copies it into ItemsSerializationContainer before saving, and
 * OnDeserialize rebuilds it after loading, so those two calls must bracket every save and load.
 * Money totals, the last purchase time and the per-level counters are updated together in
 * AddNewPurchase. The per-level counters are reset by ClearBeforeLevels. Day counts come from Unix
 * seconds divided by a fixed day length.
 */
using System;
using System.Collections.Generic;
using GameDevWare.Serialization;

/// <summary>
/// Save block of purchases: products bought with their offer versions, offers viewed, money spent
/// and the counters analytics reads before each level. Money is in USD.
/// </summary>
[TypeSerializer(typeof(IAPHistorySerializer))]
public class IAPHistory
{
    /// <summary>
    /// Used for whole-day counts; the integer division truncates partial days.
    /// </summary>
    private const int SecondsPerDay = 86400;

    [ExtendedDataMember("flt")]
    public int FirstLaunchUnixTime { get; private set; }

    [ExtendedDataMember("items")]
    public List<IAPHistoryItem> ItemsSerializationContainer { get; private set; }

    [ExtendedDataMember("vo")]
    public List<IAPHistoryViewedOffer> ViewedOffers { get; private set; }

    [ExtendedDataMember("tms", null, DataMemberSerializationOptions.ZeroValue)]
    public float TotalMoneySpent { get; private set; }

    [ExtendedDataMember("ldv", null, DataMemberSerializationOptions.ZeroValue)]
    public float LastDepositValue { get; private set; }

    [ExtendedDataMember("mdv", null, DataMemberSerializationOptions.ZeroValue)]
    public float MaxDepositValue { get; private set; }

    [ExtendedDataMember("lpt", null, DataMemberSerializationOptions.ZeroValue)]
    public int LastPurchaseUnixTime { get; private set; }

    [ExtendedDataMember("dbl", null, DataMemberSerializationOptions.ZeroValue)]
    public int DepositsBeforeLevel { get; private set; }

    [ExtendedDataMember("gbl", null, DataMemberSerializationOptions.ZeroValue)]
    public float GrossBeforeLevel { get; private set; }

    [ExtendedDataMember("ndbl", null, DataMemberSerializationOptions.ZeroValue)]
    public bool NewDepositBeforeLevel { get; private set; }

    [ExtendedDataMember("bfue", null, DataMemberSerializationOptions.ZeroValue)]
    public bool IsBankFUEShowed { get; set; }

    /// <summary>
    /// The working set of purchases. IsDepositor and IsProductPurchased read only this, so they
    /// reflect loaded data only after OnDeserialize.
    /// </summary>
    private readonly Dictionary<string, IAPHistoryItem> _items = new Dictionary<string, IAPHistoryItem>();

    public IAPHistory()
    {
        FirstLaunchUnixTime = DateTimeUtils.GetCurrentTime();
        ViewedOffers = new List<IAPHistoryViewedOffer>();
    }

    public void AddNewPurchase(string historyKey, float priceUSD, int offerVersion)
    {
        var now = DateTimeUtils.GetCurrentTime();
        // Checked before the item is added, so it turns true only on the very first purchase. The
        // OR keeps it true until ClearBeforeLevels.
        NewDepositBeforeLevel |= !IsDepositor();
        IAPHistoryItem item;
        // A repeat purchase of the same history key adds to its existing item instead of creating
        // a second one.
        if (_items.TryGetValue(historyKey, out item))
        {
            item.AddPurchase(1, now, offerVersion);
        }
        else
        {
            _items.Add(historyKey, new IAPHistoryItem(historyKey, 1, now, offerVersion));
        }
        TotalMoneySpent += priceUSD;
        LastDepositValue = priceUSD;
        // Example: deposits of 4.99 then 1.99 leave LastDepositValue 1.99 and MaxDepositValue
        // 4.99.
        MaxDepositValue = Math.Max(MaxDepositValue, priceUSD);
        LastPurchaseUnixTime = now;
        DepositsBeforeLevel++;
        GrossBeforeLevel += priceUSD;
    }

    public bool IsDepositor()
    {
        return _items.Count > 0;
    }

    /// <summary>
    /// A product counts as bought when its key is in the history with its current offer version.
    /// </summary>
    public bool IsProductPurchased(IIapProduct product)
    {
        IAPHistoryItem item;
        // A newer offer version than the recorded one makes the product count as not bought again.
        return product != null && _items.TryGetValue(product.HistoryKey, out item) && item.OfferVersion >= product.OfferVersion;
    }

    public int GetTotalMoneySpentCeil()
    {
        // Rounds up, so a total of 5.98 becomes 6.
        return (int)Math.Ceiling(TotalMoneySpent);
    }

    /// <summary>
    /// Whole days since the last purchase, or since the first launch for a player who never paid.
    /// </summary>
    public int GetDaysWithoutPurchase()
    {
        if (!IsDepositor())
        {
            return GetDaysFromRegistration();
        }
        // Integer division truncates: 172800 seconds (2 days) gives 2, and 1.9 days gives 1.
        return (DateTimeUtils.GetCurrentTime() - LastPurchaseUnixTime) / SecondsPerDay;
    }

    public int GetDaysFromRegistration()
    {
        return (DateTimeUtils.GetCurrentTime() - FirstLaunchUnixTime) / SecondsPerDay;
    }

    public void AddOfferView(SpecialOffer offer)
    {
        var viewed = ViewedOffers.Find(x => x.Id == offer.Id);
        if (viewed == null)
        {
            ViewedOffers.Add(new IAPHistoryViewedOffer(offer.Id, offer.OfferVersion));
        }
        else
        {
            // Keeps the highest version seen, so viewing an older version never lowers it.
            viewed.OfferVersion = Math.Max(viewed.OfferVersion, offer.OfferVersion);
        }
    }

    /// <summary>
    /// An offer reset to a newer version counts as not viewed.
    /// </summary>
    public bool IsOfferViewed(SpecialOffer offer)
    {
        return ViewedOffers.Exists(x => x.Id == offer.Id && x.OfferVersion >= offer.OfferVersion);
    }

    public void ClearBeforeLevels()
    {
        DepositsBeforeLevel = 0;
        GrossBeforeLevel = 0;
        NewDepositBeforeLevel = false;
    }

    public void OnDeserialize()
    {
        // Rebuilds from the container. Items that are null or have no key are skipped, and a later
        // duplicate key replaces an earlier one.
        _items.Clear();
        if (ItemsSerializationContainer != null)
        {
            foreach (var item in ItemsSerializationContainer)
            {
                if (item != null && item.ProductKey != null)
                {
                    _items[item.ProductKey] = item;
                }
            }
        }
        // Guards against saves without the list, then drops null entries so the lookups by Id can
        // read every element.
        if (ViewedOffers == null)
        {
            ViewedOffers = new List<IAPHistoryViewedOffer>();
        }
        ViewedOffers.RemoveAll(x => x == null);
    }

    public void OnSerialize()
    {
        ItemsSerializationContainer = new List<IAPHistoryItem>(_items.Values);
    }
}
