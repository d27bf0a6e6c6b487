using TMPro;
using UnityEngine;

/// <summary>
/// An information dialog that shows one text of the Popups texts, by key.
/// </summary>
public class TextDialog : InformationDialog
{
    [SerializeField]
    protected TextMeshProUGUI _messageText;

    [SerializeField]
    protected string _textKey;

    protected override void OnOpen(params object[] param)
    {
        _messageText.text = Language.Get(_textKey, "Popups");
    }
}
