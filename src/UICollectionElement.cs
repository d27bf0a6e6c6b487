using UnityEngine;

/// <summary>
/// An item on the journal's shop shelf: its picture, price or lock, whether the shelf shows it,
/// and a click that buys or previews it.
/// </summary>
public class UICollectionElement : UILockedObject
{
    [SerializeField] private GameObject[] _typeMarks = new GameObject[0];
    [SerializeField] private GameObject _priceRoot;
    [SerializeField] private TMPro.TMP_Text _priceTextElement;

    private ShopElement Element
    {
        get { return CastOrigin<ShopElement>(); }
    }

    public void ShowInMyShop(bool show)
    {
        gameObject.SetActive(show);
    }

    /// <summary>
    /// Shows the mark of the element's type (building, skin, pet...), by the type's index.
    /// </summary>
    public void Init(ShopElementType type)
    {
        for (int i = 0; i < _typeMarks.Length; i++)
        {
            _typeMarks[i].SetActive(i == (int)type);
        }
    }

    // Each item is named after its lot.
    protected override void OnOriginSet()
    {
        name = Origin.Id;
        base.OnOriginSet();
    }

    public override void UpdateImage()
    {
        ShopElement element = Element;
        PhotoImage.sprite = element.Sprite;
        LockedSprite.SetActive(element.Locked);

        bool showPrice = element.Locked && element.prices != null && element.prices.Count > 0;
        if (_priceRoot != null)
        {
            _priceRoot.SetActive(showPrice);
        }
        if (showPrice && _priceTextElement != null)
        {
            _priceTextElement.text = element.GetPrice().ToString();
        }
    }

    /// <summary>
    /// The price button: buys the lot at its first price, through ConfirmPurchaseDialog.
    /// </summary>
    public void OnPriceClick()
    {
        ShopElement element = Element;
        MonoSingleton<GameController>.Instance.MyShop.Buy(element.prices[0], element);
    }

    public override void OnIconSkinClick()
    {
        // The wardrobe's shelf keeps no selection.
        if (ParentContainer is UIShopContainer shop)
        {
            shop.selectedShopElement = this;
        }
        Element.OnIconSkinClick();
    }
}
