/*
 * Shows a Price on a buy button and tints it sepia when it can't be bought. Refresh sets the icon
 * and value and hides the button when there is no price. SetButtonInteractable switches between
 * the normal and disabled text and applies sepia.
 */
using Assets.Scripts.MyShop;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(SepiaEffectController))]
public class UIPrice : MonoBehaviour
{
    public Price price;
    
    public Image icon;
    public TMP_Text priceText;
    public TMP_Text priceTextDisabled;
    
    public Button button;

    private SepiaEffectController _sepiaEffectController;

    private void Awake()
    {
        // The controller is fetched in Awake, so SetButtonInteractable relies on Awake having run.
        _sepiaEffectController = GetComponent<SepiaEffectController>();
    }

    public void Refresh(Price price)
    {
        this.price = price;
        // A null price or a value of -1 hides the button, and the stored price is replaced either
        // way.
        if (price == null || price.value == -1)
        {
            button.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(true);
            icon.sprite = price.GetIcon();
            var priceValue = price.value.ToString();
            priceText.text = priceValue;
            priceTextDisabled.text = priceValue;
        }
    }

    public void SetButtonInteractable(bool canBuy)
    {
        button.interactable = canBuy;
        priceText.gameObject.SetActive(canBuy);
        priceTextDisabled.gameObject.SetActive(!canBuy);

        _sepiaEffectController.SetApplied(!canBuy);
    }
}
