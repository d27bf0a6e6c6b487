/*
 * Store backend: initialized with an IapController, buys and restores purchases, builds IAPProduct
 * from store JSON or special offers, and reports a payment method id.
 */
using SimpleJSON;

public interface IPaymentSystem
{
    void InitializePaymentSystem(IapController iapController);
    bool IsInitialized();
    void BuyProduct(IAPProduct iapProduct);
    bool IsRestorePurchasesRequired();
    void RestorePurchases();
    IAPProduct CreateProductByStoreData(JSONNode jsonClass);
    IAPProduct CreateProductBySpecialOffer(ISpecialOfferProduct specialOfferProduct);

    int GetPaymentMethodId();
}
