/*
 * A purchasable product with a key, a history key, a USD price, rewards and a type. It is built
 * either from a JSON node or from a special offer. The base price text is always USD with two
 * decimals; virtual members let subclasses supply store prices instead.
 */
using System;
using System.Globalization;
using SimpleJSON;

/// <summary>
/// A product sold for real money, read from the store products settings or made for a special
/// offer. Prices are in USD until a store supplies its own.
/// </summary>
public class IAPProduct : IIapProduct
{
    public IAPProduct(JSONNode jsonClass)
    {
        Key = jsonClass["productKey"];
        string historyKey = jsonClass["historyKey"];
        // With no history key, purchases are recorded under the product key.
        HistoryKey = string.IsNullOrEmpty(historyKey) ? Key : historyKey;
        PriceUSD = jsonClass["price"].AsFloat;
        RewardsList = new RewardsList(jsonClass["rewards"].AsArray, "type");
        string type = jsonClass["type"];
        // Case-insensitive parse. A missing type means BankProduct, and an unknown name makes
        // Enum.Parse throw.
        Type = string.IsNullOrEmpty(type) ? IAPProductType.BankProduct : (IAPProductType)Enum.Parse(typeof(IAPProductType), type, true);
    }

    public IAPProduct(ISpecialOfferProduct specialOfferProduct)
    {
        Key = specialOfferProduct.GetProductKey();
        HistoryKey = specialOfferProduct.GetHistoryKey();
        PriceUSD = specialOfferProduct.GetUSDPrice();
        RewardsList = specialOfferProduct.GetRewardList();
        // Only offer products get an offer version. Products built from JSON keep 0.
        OfferVersion = specialOfferProduct.GetOfferVersion();
        Type = IAPProductType.OfferProduct;
        IsOfferProduct = true;
    }

    public string Key { get; private set; }
    public string HistoryKey { get; private set; }
    public RewardsList RewardsList { get; private set; }
    public float PriceUSD { get; private set; }
    public IAPProductType Type { get; private set; }
    public bool IsOfferProduct { get; private set; }
    public int OfferVersion { get; private set; }

    public virtual bool IsProductInitialized()
    {
        return true;
    }

    public virtual string GetPrice()
    {
        // Invariant culture keeps the dot separator, so 4.5 gives "4.50".
        return PriceUSD.ToString("0.00", CultureInfo.InvariantCulture);
    }

    public virtual string GetCurrency()
    {
        return "USD";
    }

    public string GetLocalizedText()
    {
        // Joins price and currency, such as "4.50 USD".
        return GetPrice() + " " + GetCurrency();
    }
}
