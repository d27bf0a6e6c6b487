/*
 * Asks the player to confirm buying a shop element with coins or stars. SetData must run first: it
 * shows the element's sprite and builds the callback that spends the currency and unlocks the
 * element. PurchaseElement hands that callback to the element's fast purchase when funds suffice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UIConfirmPurchasePopUp : UIPopupWindow {
    [SerializeField] private Image _lotImage;

    private ShopElement _shopElement;
    private bool _buyByCoins;

    private Action targetReachedCallback;

    public void SetData(ShopElement shopElement, bool bycoins) {
        _lotImage.sprite = shopElement.Sprite;
        _shopElement = shopElement;
        _buyByCoins = bycoins;

        // The closure captures the shopElement argument, not the field, so clearing _shopElement
        // on close does not affect it. Coin purchases are also reported to analytics along with
        // their coin cost.
        targetReachedCallback = () => {
            if (_buyByCoins) {
                MonoSingleton<GameController>.Instance.MyShop.BuyByCoins(shopElement);
                if (MonoSingleton<AnalyticsController>.HasInstance) {
                    SourceParameters sourceParams = new SourceParameters {
                        sourceId = "collections",
                        sourceTypeId = "none"
                    };
                    MonoSingleton<AnalyticsController>.Instance.TrackCustomizeLocation(shopElement, sourceParams, (int)shopElement.CostCoins);
                }

            } else {
                MonoSingleton<GameController>.Instance.MyShop.BuyByStars(shopElement);
            }

            MonoSingleton<GameController>.Instance.MyShop.UnlockElement(shopElement);
        };
    }

    public void PurchaseElement() {
        // Without enough money the popup stays open and the bank offers are shown instead.
        if (MonoSingleton<GameController>.Instance.MyShop.HasEnoughtMoney(_shopElement)) {
            _shopElement.OnFastPurchase(false, targetReachedCallback);
            CloseWindow();
        } else {
            MonoSingleton<GameController>.Instance.MyShop.ShowBankOffersPopUp(_shopElement, true);
        }
    }

    public override void CloseWindow() {
        _shopElement = null;
        base.CloseWindow();
    }
}
