using TMPro;
using UnityEngine;

/// <summary>
/// Offers a pack of one booster for coins. Open takes the BoosterType and its price for one; Buy
/// closes it as Accepted with the pack's amount in CustomData, and the caller spends the coins.
/// </summary>
public class BuyBoosterDialog : BaseDialog
{
    [SerializeField] private int _amount = 3;
    [SerializeField] private TMP_Text _titleText;
    [SerializeField] private TMP_Text _descriptionText;
    [SerializeField] private TMP_Text _amountText;
    [SerializeField] private TMP_Text _priceText;

    protected override void OnOpen(params object[] param)
    {
        BoosterType type = (BoosterType)param[0];
        _titleText.text = Language.Get(type + ".Name", "Boosters");
        _descriptionText.text = Language.Get(type + ".Desc", "Boosters");
        _amountText.text = "x" + _amount;
        _priceText.text = ((int)param[1] * _amount).ToString();
    }

    public void OnBuyButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted, CustomData = _amount });
    }
}
