using System.Collections.Generic;

/// <summary>
/// The bank's list of coin products, one element per product key.
/// </summary>
public class UIProductsContainer : UIContainer<UIProductBase, IAPProduct>
{
    protected override string GetKey(IAPProduct origin)
    {
        return origin.Key;
    }

    // Each cell is named after its product.
    protected override UIProductBase GetInstance(IAPProduct origin)
    {
        UIProductBase instance = base.GetInstance(origin);
        instance.name = origin.Key;
        return instance;
    }

    public void Fill(IEnumerable<IAPProduct> products)
    {
        Clear();
        Init(products);
        UpdateContainer();
    }
}
