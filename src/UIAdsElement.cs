/*
 * Button that offers a rewarded ad for one ad location. UpdateElement hides it when there is no
 * GameController or Ads, or when the location should not display. An available ad gives an active
 * button. With the timer enabled and an ad waiting, it gives a disabled button with a countdown
 * refreshed every second. In every other case the button is hidden. Clicking opens
 * RewardedVideoDialog with the ad unit, location and source, and a language switch reruns
 * UpdateElement to retranslate the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAdsElement : MonoBehaviour, ILocalize
{
    [SerializeField]
    private AdLocation _location;

    [SerializeField]
    private string _localizationKey;

    [SerializeField]
    private TMPro.TMP_Text _textElement;

    [SerializeField]
    private UIUpdater _updater;

    [SerializeField]
    private Button _button;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Sprite _activeSprite;

    [SerializeField]
    private Sprite _disabledSprite;

    [SerializeField]
    private TextStyleComponent _textStyleComponent;

    public void OnAdsButtonClick()
    {
        // If no ad is available, the click does nothing.
        if (MonoSingleton<GameController>.Instance.Ads.IsAdAvailable(_location, out AdUnit adUnit))
        {
            SourceParameters parameters = new SourceParameters()
            {
                sourceTypeId = MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene" ? "match3" : "main_scene"
            };

            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("RewardedVideoDialog", null, adUnit, _location, parameters);
        }
    }

    public void OnLanguageSwitch()
    {
        UpdateElement();
    }

    public void UpdateElement()
    {
        // Stopping first cancels any countdown left from an earlier call before the state is
        // chosen again.
        _updater.StopUpdater();

        if (!MonoSingleton<GameController>.HasInstance)
        {
            gameObject.SetActive(false);
            return;
        }

        if (MonoSingleton<GameController>.Instance.Ads == null || !MonoSingleton<GameController>.Instance.Ads.ShouldDisplay(_location))
        {
            gameObject.SetActive(false);
            return;
        }

        if (MonoSingleton<GameController>.Instance.Ads.IsAdAvailable(_location))
        {
            gameObject.SetActive(true);
            EnableButton();
        }
        else if (ResourceManager.GetAdsSettings().IsTimerEnabled && MonoSingleton<GameController>.Instance.Ads.IsAdWaiting(_location, out AdUnit unit))
        {
            gameObject.SetActive(true);
            DisableButton();
            _updater.StartUpdater(() =>
            {
                // Seconds left are read fresh on each tick. For example, 3725 seconds shows
                // 1:02:05, while 125 seconds shows 02:05 because hours is zero.
                int secondsLeft = unit.GetAdUnitLocation(_location).TimeLeft;

                TimeSpan timeSpan = new TimeSpan(0, 0, secondsLeft);

                string text = timeSpan.Hours <= 0
                    ? $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}"
                    : $"{timeSpan.Hours:0}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";

                _textElement.text = text;

                // When the wait reaches zero the updater stops and the button is enabled,
                // replacing the timer with the label; availability is not checked again.
                if (secondsLeft <= 0)
                {
                    _updater.StopUpdater();
                    EnableButton();
                }
            }, 1f);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void EnableButton()
    {
        _button.interactable = true;
        // The label is restored here because the countdown overwrote the text; DisableButton
        // leaves the text as it is.
        _textElement.text = Language.Get(_localizationKey, "Common");
        if (_image != null)
        {
            _image.sprite = _activeSprite;
        }
        if (_textStyleComponent != null)
        {
            _textStyleComponent.ApplyActiveStyle();
        }
    }

    private void DisableButton()
    {
        _button.interactable = false;
        if (_image != null)
        {
            _image.sprite = _disabledSprite;
        }
        if (_textStyleComponent != null)
        {
            _textStyleComponent.ApplyNotActiveStyle();
        }
    }

    private bool IsAdAvailable()
    {
        if (!MonoSingleton<GameController>.HasInstance)
        {
            return false;
        }

        if(MonoSingleton<GameController>.Instance.Ads == null)
        {
            return false;
        }

        return MonoSingleton<GameController>.Instance.Ads.IsAdAvailable(_location);
    }
}
