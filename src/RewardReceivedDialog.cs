using TMPro;
using UnityEngine;

/// <summary>
/// Shows a reward already granted. Params: UIRewardType, coins, lives; opened without them it shows
/// the Facebook sign-in reward.
/// </summary>
public class RewardReceivedDialog : BaseDialog
{
    [SerializeField]
    private GameObject _coins;
    [SerializeField]
    private TMP_Text _coinsText;
    [SerializeField]
    private GameObject _lives;
    [SerializeField]
    private TMP_Text _livesText;
    [SerializeField]
    private GameObject _facebook;

    private UIRewardType _type;

    protected override void OnOpen(params object[] param)
    {
        _type = param.Length > 0 ? (UIRewardType)param[0] : UIRewardType.Facebook;
        _coins.SetActive(_type == UIRewardType.Coins);
        _lives.SetActive(_type == UIRewardType.Lifes);
        _facebook.SetActive(_type == UIRewardType.Facebook);
        if (param.Length > 2)
        {
            _coinsText.text = param[1].ToString();
            _livesText.text = param[2].ToString();
        }
        transform.SetAsLastSibling();
    }

    public override void Close()
    {
        // An ad's coins are credited while the counter still shows the balance before them.
        if (_type == UIRewardType.Coins)
        {
            UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs
            {
                eventType = UIEventType.CoinsUpdated,
                NewValue = MonoSingleton<GameController>.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins)
            });
        }
        base.Close();
    }
}
