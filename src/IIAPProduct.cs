/// <summary>
/// In-app product: key, history key, rewards, USD price, store price, currency and text, offer flag
/// and version.
/// </summary>
public interface IIapProduct
{
    string Key { get; }
    string HistoryKey { get; }
    RewardsList RewardsList { get; }
    float PriceUSD { get; }

    bool IsProductInitialized();
    string GetPrice();
    string GetCurrency();
    string GetLocalizedText();
    bool IsOfferProduct { get; }
    int OfferVersion { get; }
}
