/*
 * Bank product entry that loads its icon by product key. When a special offer exists for that key,
 * it shows the discounted prices and, on click, buys the offer's product instead of making the
 * default purchase.
 */
using Assets.Scripts.UI.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIProduct : UIProductBase
{
    public Image iconImage;
    [SerializeField] private UIProductDiscount _productDiscount;

    private StoreSpecialOffer _storeSpecialOffer;

    protected override void OnOriginSet()
    {
        // The Resources path is "UI/BankSprites/" plus the key; a missing asset, or one that is
        // not a Sprite, leaves the icon empty.
        var iconRef = Resources.Load<AssetReferenceSO>("UI/BankSprites/" + Origin.Key);
        iconImage.sprite = iconRef != null ? iconRef.asset as Sprite : null;

		base.OnOriginSet();
        // Cached for OnButtonClick; UpdateDiscount fetches the offer again instead of reading this
        // field.
        _storeSpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);

        UpdateDiscount();
    }

    public override void OnButtonClick()
    {
        if (_storeSpecialOffer != null)
        {
            // Buys the product named by the offer, not the entry's own product.
            IAPProduct targetItem = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(_storeSpecialOffer.GetProductKey());
            MonoSingleton<IapController>.Instance.BuyProductID(targetItem, null);
        }
        else
        {
            base.OnButtonClick();
        }
    }

    private void UpdateDiscount()
    {
        var discount = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(this.Origin.Key);
        if (discount != null)
        {
            _productDiscount.gameObject.SetActive(true);
            _productDiscount.SetDiscount(discount);

            priceTextElement.gameObject.SetActive(false); // not show original price
        }
        else
        {
            _productDiscount.gameObject.SetActive(false);
            priceTextElement.gameObject.SetActive(true);
        }
    }
}
