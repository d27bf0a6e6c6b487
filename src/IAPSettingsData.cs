/*
 * Store product data. StoreProductData is a plain record of keys, type, rewards and price.
 * IAPMobileProduct reads its Google Play id, iOS id and purchase type from JSON, and uses the live
 * store price and currency once store data is attached. IAPPendingItem holds a pending purchase.
 */
using SimpleJSON;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreProductData
{
    public string ProductKey;
    public string GpKey;
    public string IosKey;
    public ProductType ProductType;
    public RewardsList RewardsList;
    public float Price;
}

public class IAPMobileProduct : IAPProduct
{
    public IAPMobileProduct(JSONNode jsonClass) : base(jsonClass)
    {
        GPKey = jsonClass["gpProductId"];
        IOSKey = jsonClass["iosProductId"];

        string productType = jsonClass["productType"];
        // A missing or unlisted productType leaves ProductType at its default value.
        switch (productType)
        {
            //consumable, nonconsumable, subscription
            case "consumable":
                ProductType = ProductType.Consumable;
                break;
            case "nonconsumable":
                ProductType = ProductType.NonConsumable;
                break;
            case "subscription":
                ProductType = ProductType.Subscription;
                break;
        }

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            UnityEngine.Debug.Log($"key: '{Key}' gpId: '{GPKey}'");

        }
    }

    public IAPMobileProduct(ISpecialOfferProduct specialOfferProduct) : base(specialOfferProduct)
    {
        // Special-offer products use the mobile store key as GPKey, leave IOSKey unset and are
        // always consumable.
        GPKey = specialOfferProduct.GetMobileStoreKey();
        ProductType = ProductType.Consumable;
    }

    public string GPKey { get; private set; }

    public string IOSKey { get; private set; }

    public ProductType ProductType { get; private set; }

    public Product MobileProductData { get; set; }

    public override bool IsProductInitialized()
    {
        // Store data counts as loaded once MobileProductData has been assigned.
        return MobileProductData != null;
    }

    public override string GetPrice()
    {
        // Until then, price and currency fall back to the base product's values.
        return IsProductInitialized() ? MobileProductData.metadata.localizedPrice.ToString() : base.GetPrice();
    }

    public override string GetCurrency()
    {
        return IsProductInitialized() ? MobileProductData.metadata.isoCurrencyCode : base.GetCurrency();
    }
}

public class IAPPendingItem
{
    public Product Product { get; set; }
    public string Payload { get; set; }
    public JSONObject DepositData { get; set; }
}
