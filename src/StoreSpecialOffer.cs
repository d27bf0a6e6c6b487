/*
 * Special offer backed by a single real-money store product, and the offer is also its own and
 * only ISpecialOfferProduct. InitByJSON reads the shared offer fields first, then the product key,
 * store key, previous-product key and price for the current platform. Price texts, purchase,
 * availability and the analytics id each look the IAP product up by key in the IAP controller's
 * product storage on every call.
 */
using System.Collections.Generic;
using SimpleJSON;
using Assets.Scripts.Core;

public class StoreSpecialOffer : SpecialOffer, ISpecialOfferProduct
{
    public string ProductKey { get; set; }
    public string StoreKey { get; set; }
    public string PreviousProductKey { get; set; }
    public float Price { get; set; }

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);

        this.ProductKey = (string)json["productKey"]["key"];
        // For a platform string P, the store key sits under productKey[P] and the USD price under
        // productKey["$P"], which is parsed with the current culture's number format.
        this.StoreKey = (string)json["productKey"][ConstantsNetwork.GetPlatformType()];
        this.PreviousProductKey = (string)json["previousProductKey"]["key"];
        this.Price = System.Convert.ToSingle((string)json["productKey"]["$" + ConstantsNetwork.GetPlatformType()]);
    }

    public override string GetLocalizedOldPriceText()
    {
        // The old price text comes from the previous product key, and the new price text from the
        // current one.
        var oldIap = GetPreviousIapProduct();
        return oldIap.GetLocalizedText();
    }

    public override string GetLocalizedNewPriceText()
    {
        var newIap = GetCurrentIapProduct();
        return newIap.GetLocalizedText();
    }

    public override void Use()
    {
        var nowKey = this.GetProductKey();
        var iap = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(nowKey);
        MonoSingleton<IapController>.Instance.BuyProductID(iap, null);
    }

    public override bool IsAvailableOnLocation(SpecialOfferLocation location)
    {
        if (!base.IsAvailableOnLocation(location))
            return false;

        // The controller must be initialized before the product's own initialization is checked.
        if (!IapController.Instance.IsInitialized())
            return false;

        if (!this.GetCurrentIapProduct().IsProductInitialized())
            return false;

        // A one-time offer disappears once the IAP history holds a purchase of its product; a
        // repeatable offer stays.
        if (OneTimePurchase && MonoSingleton<StorageController>.Instance.IAPHistory.IsProductPurchased(GetCurrentIapProduct()))
            return false;

        return true;
    }

    public override string GetAnalyticsId()
    {
        // Analytics use the IAP product's history key rather than the offer Id.
        return GetCurrentIapProduct().HistoryKey;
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

    public override IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts()
    {
        yield return this;
    }

    public IIapProduct GetCurrentIapProduct()
    {
        var nowKey = this.GetProductKey();
        var iap = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(nowKey);
        return iap;
    }

    public IIapProduct GetPreviousIapProduct()
    {
        var nowKey = this.PreviousProductKey;
        var iap = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(nowKey);
        return iap;
    }
}
