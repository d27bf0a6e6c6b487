/*
 * A pooled cell that shows either a building skin or a pet skin; each setter stores its own option
 * and clears the other one, so at most one is set. The sprite comes from UI/Skins by the skin's
 * sprite name, and the price label shows only while the item can still be bought. Reset returns
 * the cell to an empty, unlocked and unframed state when the pool takes it back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin in the customize window: its picture, price, frame when selected and lock.
/// </summary>
public class UICustomizeElement : MonoBehaviour, IPoolableObject
{
    public Button button;
    public BuildingSkinOption buildingSkinOption;
    public AnimalSkinCollectionElement petSkin;

    [SerializeField]
    private Image _image;
    [SerializeField]
    private GameObject _frame;
    [SerializeField]
    private GameObject _lock;
    [SerializeField]
    private TMP_Text _priceText;

    private bool _locked;

    public void SetBuildingSkin(BuildingSkinOption skinOption, bool freeCustomization, bool locked)
    {
        buildingSkinOption = skinOption;
        petSkin = null;
        _image.sprite = ResourceManager.GetLocationAsset<Sprite>("UI/Skins", skinOption.UISprite, "png");
        _priceText.gameObject.SetActive(!freeCustomization && !skinOption.Purchased && skinOption.Price > 0);
        _priceText.text = skinOption.Price.ToString();
        SetLocked(locked);
        SetFrameEnabled(false);
    }

    public void SetBuildingSkinPreviewPurchase(BuildingSkinOption skinOption, BuildingCollectionElementBase lot)
    {
        SetBuildingSkin(skinOption, false, false);
        // The preview replaces the price that SetBuildingSkin set with the lot's own price, and it
        // shows the frame as selected.
        _priceText.gameObject.SetActive(lot.IsPurchaseable());
        _priceText.text = lot.IsPurchaseable() ? lot.GetPrice().ToString() : string.Empty;
        SetFrameEnabled(true);
    }

    public void SetPetSkin(AnimalSkinCollectionElement skin, ShopElement shopElement)
    {
        petSkin = skin;
        buildingSkinOption = null;
        _image.sprite = ResourceManager.GetLocationAsset<Sprite>("UI/Skins", skin.SpriteName, "png");
        // A null shopElement hides the price and leaves the text empty; otherwise the label also
        // needs the skin to be locked as well as purchasable.
        _priceText.gameObject.SetActive(shopElement != null && shopElement.Locked && shopElement.IsPurchaseable());
        _priceText.text = shopElement != null && shopElement.IsPurchaseable() ? shopElement.GetPrice().ToString() : string.Empty;
        SetFrameEnabled(false);
    }

    public void SetFrameEnabled(bool enabled)
    {
        _frame.SetActive(enabled);
    }

    public void SetLocked(bool locked)
    {
        _locked = locked;
        _lock.SetActive(locked);
    }

    public bool IsLocked()
    {
        return _locked;
    }

    public void Reset()
    {
        buildingSkinOption = null;
        petSkin = null;
        SetFrameEnabled(false);
        SetLocked(false);
    }

    public void InitPool()
    {
    }
}
