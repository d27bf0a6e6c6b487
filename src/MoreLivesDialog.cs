/*
 * Dialog for getting more hearts that shows the coin price of a refill and a countdown to the next
 * recovered heart. OnOpen reads the price once from game settings, and OnHeartsChanged runs on
 * open and again on every HeartsUpdated UI event. While the hearts limit is not reached, a
 * one-second updater rewrites the countdown label. Buying either spends coins, refills hearts,
 * saves and closes as Accepted, or leaves the dialog open and shows the bank's offers tab instead.
 */
using System;
using UnityEngine;
using TMPro;

public class MoreLivesDialog : LivesDialog,INotify
{
    [SerializeField]
    private GameObject _buyButton;
    [SerializeField]
    private GameObject _timerDescriptionText;
    [SerializeField]
    private UIUpdater _timerUpdater;

    [SerializeField]
    private TMP_Text _timerText;
    [SerializeField]
    private TMP_Text _coinsText;

    /// <summary>
    /// Read from settings in OnOpen, so the price label and the coins spent in BuyMoreButtonAction
    /// always use the same value.
    /// </summary>
    private int _heartPrice;
    
    protected override void OnOpen(params object[] param)
    {
        _heartPrice = ResourceManager.GetGameSettings().oneHeartPrice;
        _coinsText.text = _heartPrice.ToString();
        UpdateWatchAdElement();
        OnHeartsChanged();
    }
    
    public void ReceiveUIEvents(UIEventsArgs args)
    {
        UIEventType type = args.eventType;
        if(type == UIEventType.HeartsUpdated)
        {
            OnHeartsChanged();
        }
    }

    public void OnHeartsChanged()
    {
        Debug.Log("call get more hearts");

        // The timer, its description and the buy button are shown or hidden together, so a refill
        // can be bought only while hearts are below the limit.
        if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached())
        {
            _timerText.gameObject.SetActive(true);
            _timerDescriptionText.SetActive(true);
            _buyButton.SetActive(true);
            // The lambda reads the remaining time again on every tick, so the label keeps counting
            // down without further calls.
            _timerUpdater.StartUpdater(() => { _timerText.text = GetHeartRecoveryTimeLeftString(); },1f);
        }
        else
        {
            _timerUpdater.StopUpdater();
            _timerText.gameObject.SetActive(false);
            _timerDescriptionText.SetActive(false);
            _buyButton.SetActive(false);
        }
    }
    
    private string GetHeartRecoveryTimeLeftString()
    {
        var timeLeft = new TimeSpan(0, 0, MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft());
        // Formats the remaining seconds as minutes:seconds with two digits each, for example 125
        // seconds gives "02:05".
        return $"{timeLeft.Minutes:00}:{timeLeft.Seconds:00}";
    }

    public void BuyMoreButtonAction()
    {
        PopupCallbackParameters param = new PopupCallbackParameters();
        // If the spend fails, nothing is charged and control goes to the bank branch below.
        if (MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(_heartPrice))
        {
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TrackLivesRefillForCoins(_heartPrice);
            }

            MonoSingleton<GameController>.Instance.RefillHearts();
            // Progress is saved straight after the refill and before the dialog closes.
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
            param.CallbackType = PopupCallbackType.Accepted;
            CloseWindow(param);
        }
        else
        {
            // When the player lacks coins, this dialog stays open and the bank opens on its offers
            // tab, tagged with the "more_lives" source for analytics.
            var bankPanel = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");

            bankPanel.OpenPopup(x =>
            {

            });
            bankPanel.OnOffersTabClick();
            bankPanel.SetSource(AnalyticsUtils.GetLevelSourceTypeId(),"more_lives",AnalyticsUtils.GetChallengeId());
            bankPanel.BringToTheForeground();
            bankPanel.HideHUDAndShowOnClose();
        }
    }

    public void CloseByButton()
    {
        var param = new PopupCallbackParameters();
        param.CallbackType = PopupCallbackType.Denied;
        CloseWindow(param);
    }
}
