using System.Linq;
using TMPro;

/// <summary>
/// A bank product line: shows the amounts of its rewards and the store price, and buys the product on click.
/// </summary>
public class UIProductBase : UIObject<IAPProduct>
{
    public TMP_Text amountTextElement;
    public TMP_Text priceTextElement;

    protected override void OnOriginSet()
    {
        amountTextElement.text = string.Join(" ", Origin.RewardsList.Rewards.Select(x => x.GetUIText()));
        priceTextElement.text = Origin.GetPrice();
    }

    public virtual void OnButtonClick()
    {
        MonoSingleton<IapController>.Instance.BuyProductID(Origin, null);
    }
}
