/*
 * Popup that shows one Mail. OpenMailPopup fills the image, localized title, body lines and reward
 * row from the mail before opening. The continue button reports acceptance to the caller's
 * callback. For a coins reward it then plays a coin animation from startPointOfCoinAnim and closes
 * when that ends. Both the button and CloseWindow clear the callback after firing it, so they do
 * not fire it twice between them, and _mail is released on close.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;

public class UIBaseMailPopup : UIPopupWindow
{
    public Image mailImage;
    public GameObject bubbleGO;
    public TMP_Text titleTextElement;
    public TMP_Text[] textElements;
    public TMP_Text buttonTextElement;
    public RectTransform startPointOfCoinAnim;

    [SerializeField]
    string _buttonTextNoReward = "Ok";

    public GameObject goCost;
    public TMP_Text costTextElement;

    protected Mail _mail;
    /// <summary>
    /// Set on each OpenWindow and cleared by the first continue click, so further clicks during the
    /// coin animation are ignored.
    /// </summary>
    private bool _canPlayAnim;

    [SerializeField]
    private bool _dontUseNativeSize = false;

    /// <summary>
    /// Replaces the text component reference itself, not the text it displays.
    /// </summary>
    public TMP_Text TitleText { set { titleTextElement = value; } }

    public override void OpenWindow()
    {
        base.OpenWindow();
        _canPlayAnim = true;
    }

    /// <summary>
    /// Fires any pending Accepted callback before closing, so closing without the button still
    /// reports acceptance exactly once, and clears the mail once the window has closed.
    /// </summary>
    public override void CloseWindow()
    {
        if (_callback != null)
        {
            _callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
            _callback = null;
        }

        // The close's state change may still read the mail's reward.
        base.CloseWindow();
        _mail = null;

        // The coin animation is stopped on every close, including a close triggered by that
        // animation's own completion.
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.KillRewardAnimation();
    }

    public void OpenMailPopup(Mail mail, Action<PopupCallbackParameters> callback)
    {
        // Content is set before OpenPopup, so the window opens with this mail's content already in
        // place.
        SetMail(mail);
        OpenPopup(callback);
    }

    protected virtual void SetMail(Mail mail)
    {
        _mail = mail;

        if (mailImage != null)
        {
            mailImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>(
                "commonresources",
                "MailSprites",
                _mail.UISpriteName,
                "png",
                false);

            if (!_dontUseNativeSize)
            {
                mailImage.SetNativeSize();
            }

            if (bubbleGO)
            {
                // The bubble is shown only when a sprite was actually found for UISpriteName.
                bubbleGO.SetActive(null != mailImage.sprite);
            }
        }

        if (titleTextElement != null)
        {
            titleTextElement.text = Language.Get(_mail.TitleTextKey, "Mails");
        }

        for (int i = 0; i < textElements.Length; i++)
        {
            // Body lines use indexed keys: MailTextKey "m1" with three text elements looks up
            // "m1.0", "m1.1" and "m1.2", and any line whose key the Mails table lacks is blanked.
            string key = string.Format("{0}.{1}", _mail.MailTextKey, i);

            if (Language.Has(key, "Mails"))
            {
                string text = Language.Get(key, "Mails");
                textElements[i].text = TextUtils.ReplaceDialogueTextByUserInput(text);
            }
            else
            {
                textElements[i].text = string.Empty;
            }
        }

        var coinsReward = GetCurrentCoinsReward();
        SetupRewardEnabled(coinsReward, coinsReward != null);
    }

    void SetupRewardEnabled(CoinsReward coinsReward, bool hasReward)
    {
        if (goCost != null)
        {            
            goCost.SetActive(hasReward);
        }

        // costTextElement has no null check, so it must be assigned in the prefab.
        costTextElement.gameObject.SetActive(hasReward);

        var buttonText = string.IsNullOrEmpty(_mail.ButtonTextKey) ? string.Empty : Language.Get(_mail.ButtonTextKey, "Mails");

        if (hasReward)
        {
            costTextElement.text = coinsReward.GetAmount().ToString();
        }
        else
        {
            // Without a coins reward the localized button key is ignored in favour of the
            // serialized _buttonTextNoReward.
            buttonText = _buttonTextNoReward;
        }

        if (buttonTextElement != null)
        {
            buttonTextElement.text = buttonText;
        }
    }

    public CoinsReward GetCurrentCoinsReward()
    {
        // Requires _mail to be set, so this is only valid between SetMail and the close that
        // clears it.
        return _mail.GetRewardList().GetCoinsReward();
    }

    public void OnContinueButtonClick()
    {
        if (!_canPlayAnim)
        {
            return;
        }

        _canPlayAnim = false;

        if (_callback != null)
        {
            _callback.Invoke(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
            _callback = null;
        }

        var coinsReward = GetCurrentCoinsReward();

        // With a coins reward the popup closes from the animation's completion callback; a mail
        // with no coins reward is closed here directly.
        if (coinsReward != null)
        {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.PlayRewardAnimation(coinsReward,
                startPointOfCoinAnim, () =>
                {
                    CloseWindow();
                }, false);
        }
        else
        {
            CloseWindow();
        }
    }
}
