using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before a journal shop lot is bought. Open takes the lot (ShopElement) and whether it is
/// paid with coins (bool); answers Accepted once the lot is bought.
/// </summary>
public class ConfirmPurchaseDialog : BaseDialog
{
    [SerializeField]
    private Image _lotImage;

    private ShopElement _shopElement;
    private bool _buyByCoins;

    protected override void OnOpen(params object[] param)
    {
        _shopElement = (ShopElement)param[0];
        _buyByCoins = (bool)param[1];
        _lotImage.sprite = _shopElement.Sprite;
    }

    /// <summary>
    /// Pays and unlocks the lot once the camera reaches it; with too few coins the bank opens and
    /// this dialog stays.
    /// </summary>
    public void PurchaseElement()
    {
        MyShopController shop = MonoSingleton<GameController>.Instance.MyShop;
        if (!shop.HasEnoughtMoney(_shopElement))
        {
            shop.ShowBankOffersPopUp(_shopElement, true);
            return;
        }

        ShopElement shopElement = _shopElement;
        bool byCoins = _buyByCoins;
        // Answered first: the answer closes every open dialog, which must not take FullscreenEffectDialog.
        OnAcceptButtonClick();
        shopElement.OnFastPurchase(false, () =>
        {
            if (byCoins)
            {
                shop.BuyByCoins(shopElement);
            }
            else
            {
                shop.BuyByStars(shopElement);
            }
            shop.UnlockElement(shopElement);
        });
    }
}
