/// <summary>
/// Four in-app product categories; BankProduct is zero, the default.
/// </summary>
public enum IAPProductType
{
    BankProduct, SecretProduct, OfferProduct, SpecialEventsProduct
}
