using TMPro;
using UnityEngine;

/// <summary>
/// The hint over the customize window: the selected skin's name, and its price unless it is free.
/// </summary>
public class UICustomizeBuildingHint : MonoBehaviour
{
    [SerializeField]
    private TMP_Text _nameText;
    [SerializeField]
    private TMP_Text _priceText;

    public void ShowHint(UICustomizeElement element, bool freeCustomization)
    {
        var skin = element.buildingSkinOption;
        gameObject.SetActive(true);
        _nameText.text = Language.Get(skin.BuildingId + "_" + skin.Name, "Skins");
        bool showPrice = !freeCustomization && !skin.Purchased && skin.Price > 0;
        _priceText.gameObject.SetActive(showPrice);
        _priceText.text = skin.Price.ToString();
    }

    public void HideHint()
    {
        gameObject.SetActive(false);
    }
}
