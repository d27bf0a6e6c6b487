/*
 * Represents one real-money product inside a combined offer, read from one JSON group entry. Its
 * product keys, store key, price and percent come from its own entry. Priority, location flags,
 * the one-time flag and availability come from the parent offer, so a pack is available exactly
 * when its parent is. The purchase, sold-out and initialization checks look the product up by key
 * in the IAP storage on every call.
 */
using SimpleJSON;
using Assets.Scripts.Core;

public class SpecialOfferMiniPack : ISpecialOffer, ISpecialOfferProduct
{
    private SpecialOffer _parrentOffer;

    public string Id { get; set; }
    public RewardsList RewardsList { get; set; }
    public int Percent { get; set; }
    public int OfferVersion { get; set; }
    public string ProductKey { get; set; }
    public string StoreKey { get; set; }
    public string PreviousProductKey { get; set; }
    public float Price { get; set; }

    public static SpecialOfferMiniPack CreateSpecialOfferByJSON(JSONNode json, SpecialOffer parrent)
    {
        // Unknown type strings count as real money, so only types mapped to another currency
        // return null.
        var currencyType = CurrencyTypeExtensions.GetCurrencyType((string)json["type"]);

        if (currencyType == CurrencyType.RealMoney)
        {
            var specialOffer = new SpecialOfferMiniPack();
            // The parent's OfferVersion must already be set, because it is copied here; the caller
            // assigns Id afterwards.
            specialOffer.InitByJSON(json, parrent.OfferVersion);
            specialOffer._parrentOffer = parrent;
            return specialOffer;
        }

        return null;
    }

    protected void InitByJSON(JSONNode json, int offerVersion)
    {
        this.RewardsList = new RewardsList(json["rewards"].AsArray, "id");

        // The percent is read as a string and parsed to an integer, so "30" shows as 30% in
        // GetPercentText.
        Percent = System.Convert.ToInt32((string)json["percent"]);

        OfferVersion  = offerVersion;
        ProductKey = (string)json["productKey"]["key"];
        // For a platform string P, the store key is read from productKey[P] and the price from
        // productKey["$P"].
        StoreKey = (string)json["productKey"][ConstantsNetwork.GetPlatformType()];
        PreviousProductKey = (string)json["previousProductKey"]["key"];
        // Convert.ToSingle parses using the current culture's number format.
        Price = System.Convert.ToSingle((string)json["productKey"]["$" + ConstantsNetwork.GetPlatformType()]);
    }

    public bool IsInitialized()
    {
        return GetCurrentIapProduct().IsProductInitialized();
    }

    public string GetLocalizedOldPriceText()
    {
        var oldIap = GetPreviousIapProduct();
        return oldIap.GetLocalizedText();
    }

    public string GetLocalizedNewPriceText()
    {
        var newIap = GetCurrentIapProduct();
        return newIap.GetLocalizedText();
    }

    public void Use()
    {
        var iapProduct = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(GetProductKey());
        MonoSingleton<IapController>.Instance.BuyProductID(iapProduct, null);
    }

    /// <summary>
    /// A pack is sold out once the IAP history records a purchase of its current product.
    /// CombinedSpecialOffer hides a one-time offer only when every pack is sold out.
    /// </summary>
    public bool IsSoldOut()
    {
        return MonoSingleton<StorageController>.Instance.IAPHistory.IsProductPurchased(GetCurrentIapProduct());
    }

    #region ISpecialOfferProduct implementation
    
    public string GetProductKey()
    {
        return ProductKey;
    }

    public RewardsList GetRewardList()
    {
        return RewardsList;
    }

    public float GetUSDPrice()
    {
        return Price;
    }

    public string GetMobileStoreKey()
    {
        return StoreKey;
    }

    public string GetHistoryKey()
    {
        return ProductKey;
    }

    public int GetOfferVersion()
    {
        return OfferVersion;
    }

    public string GetPreviousProductKey()
    {
        return PreviousProductKey;
    }

    #endregion


    #region ISpecialOffer implementation

    public virtual string GetPercentText()
    {
        return string.Format("{0}%", Percent);
    }

    public bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        return _parrentOffer.IsAvailableOnLocation(location);
    }

    public bool IsTimedOffer()
    {
        // Mini packs are never timed: IsTimedOffer and Expired are always false, and
        // GetSecondsLeft is a fixed 1.
        return false;
    }

    public int GetSecondsLeft()
    {
        return 1;
    }

    public int Priority
    {
        get { return _parrentOffer.Priority; }
    }

    public SpecialOfferLocation LocationFlags
    {
        get { return _parrentOffer.LocationFlags; }
    }

    public bool OneTimePurchase
    {
        get { return _parrentOffer.OneTimePurchase; }
    }

    public bool Expired
    {
        get { return false;}
    }

    public IIapProduct GetCurrentIapProduct()
    {
        var productKey = GetProductKey();
        var iapProduct = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
        return iapProduct;
    }

    public IIapProduct GetPreviousIapProduct()
    {
        var productKey = PreviousProductKey;
        var iapProduct = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
        return iapProduct;
    }

    #endregion
}
