/// <summary>
/// Product inside a special offer: keys, rewards, USD price, offer version, percent, and current
/// and previous IAP products.
/// </summary>
public interface ISpecialOfferProduct
{
    string GetProductKey();
    string GetHistoryKey();
    RewardsList GetRewardList();
    float GetUSDPrice();
    string GetMobileStoreKey();
    int GetOfferVersion();
    string GetPreviousProductKey();

    int Percent { get; }
    IIapProduct GetCurrentIapProduct();
    IIapProduct GetPreviousIapProduct();

}
