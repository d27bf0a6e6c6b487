/// <summary>
/// What the store reported about a purchase: the price text, its currency and the transaction id.
/// </summary>
public class MetaData
{
    public string localizedPrice;
    public string currencyCode;
    public string externalTxnId;
}
