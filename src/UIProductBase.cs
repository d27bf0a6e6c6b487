using TMPro;

/// <summary>
/// A bank product line: shows the store price and buys the product on click.
/// </summary>
public class UIProductBase : UIObject<IAPProduct>
{
    public TMP_Text priceTextElement;

    protected override void OnOriginSet()
    {
        priceTextElement.text = Origin.GetPrice();
    }

    public virtual void OnButtonClick()
    {
        MonoSingleton<IapController>.Instance.BuyProductID(Origin, null);
    }
}
