/*
 * Pairs local product data with store product data. The store data can only be set here, and it
 * must be assigned before GetPrice or GetCurrency is called.
 */
using UnityEngine.Purchasing;

public class ProductItem
{
    private Product _mobileProductData;
    private StoreProductData _localProductData;

    public ProductItem(StoreProductData localProductData)
    {
        _localProductData = localProductData;
    }

    public Product MobileProductData
    {
        set
        {
            _mobileProductData = value;
        }
    }

    public StoreProductData LocalProductData
    {
        get
        {
            return _localProductData;
        }
    }

    public string GetPrice()
    {
        // The store's localized decimal price is turned into text.
        return _mobileProductData.metadata.localizedPrice.ToString();
    }

    public string GetCurrency()
    {
        return _mobileProductData.metadata.isoCurrencyCode;
    }
}
