/*
 * Generic popup with an optional title, button label and skin image that closes with an accepted
 * or denied result. The OpenPopup overloads open the popup first, then change a label only when
 * its element is assigned and the new text is non-empty, so null or empty text keeps the prefab's
 * text.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISimplePopupWindow : UIPopupWindow {
    public TMP_Text titleTextElement;

    public TMP_Text buttonTextElement;

    public Image SkinImage;

    public void SetTitleTextElement(TMP_Text value)
    {
        titleTextElement = value;
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback, string titleText, string buttonText) {
        OpenPopup(callback);

        if (titleTextElement && !string.IsNullOrEmpty(titleText))
            titleTextElement.text = titleText;

        if (buttonTextElement && !string.IsNullOrEmpty(buttonText))
            buttonTextElement.text = buttonText;
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback, Sprite sprite, string titleText, string buttonText)
    {
        OpenPopup(callback);

        if (titleTextElement && !string.IsNullOrEmpty(titleText))
            titleTextElement.text = titleText;

        if (buttonTextElement && !string.IsNullOrEmpty(buttonText))
            buttonTextElement.text = buttonText;

        // A null sprite keeps the current skin.
        if (sprite != null)
            SkinImage.sprite = sprite;
    }

    /// <summary>
    /// Each button closes through CloseWindow, passing Accepted or Denied as the callback type.
    /// </summary>
    public void OnAcceptButtonClick() {
        var sender = new PopupCallbackParameters {
            CallbackType = PopupCallbackType.Accepted
        };

        CloseWindow(sender);
    }

    public void OnDeclineButtonClick() {
        var sender = new PopupCallbackParameters {
            CallbackType = PopupCallbackType.Denied
        };

        CloseWindow(sender);
    }
}
