/*
 * Test purchase path that skips any store and reports the purchase straight to IapController. It
 * needs an IAPMobileProduct whose MobileProductData is already loaded, because price and currency
 * come from there.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class MockPaymentSystem : MobileStorePaymentSystem
{
    public override void BuyProduct(IAPProduct iapProduct)
    {
        IAPMobileProduct product = iapProduct as IAPMobileProduct;

        MetaData metadata = new MetaData()
        {
            localizedPrice = product.MobileProductData.metadata.localizedPrice.ToString(),
            currencyCode = product.MobileProductData.metadata.isoCurrencyCode
        };

        MonoSingleton<IapController>.Instance.OnProductPurchased(iapProduct, metadata);
    }
}
