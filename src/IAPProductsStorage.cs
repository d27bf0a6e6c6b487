/*
 * In-memory catalogue of IAP products keyed by Key, with a separate list of bank products. Lookups
 * by key or by Facebook key return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPProductsStorage
{
    Dictionary<string, IAPProduct> _dict = new Dictionary<string, IAPProduct>();

    List<IAPProduct> _bankProducts = new List<IAPProduct>();

    public void AddProduct(IAPProduct iapProduct)
    {
        // With a duplicate key, the dictionary keeps the first product, but the bank list still
        // receives this one.
        AddNewProductItem(iapProduct);

        if (iapProduct.Type == IAPProductType.BankProduct)
        {
            _bankProducts.Add(iapProduct);
        }
    }

    public IAPProduct GetItemByProductKey(string productKey)
    {
        if (_dict.ContainsKey(productKey))
        {
            return _dict[productKey];
        }
        return null;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the storage.
    /// </summary>
    public List<IAPProduct> GetBankProducts()
    {
        return _bankProducts;
    }

    public IEnumerable<IAPProduct> GetProducts()
    {
        return _dict.Values;
    }

    void AddNewProductItem(IAPProduct iapProduct)
    {
        string key = iapProduct.Key;

        if (!_dict.ContainsKey(key))
        {
            _dict.Add(key, iapProduct);
        }
    }

    /// <summary>
    /// Registers the product by key only, and never adds it to the bank list.
    /// </summary>
    public void AddAdditionalProduct(IAPProduct iapProduct)
    {
        AddNewProductItem(iapProduct);
    }

    public FBProduct GetFbProductByFBKey(string fbKey)
    {
        // Scans the FBProduct entries one by one, using a case-sensitive string comparison.
        return _dict.Values.Where(x => x is FBProduct).FirstOrDefault(x => string.Compare((x as FBProduct).FBKey, fbKey) == 0) as FBProduct;
    }
}
