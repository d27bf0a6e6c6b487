using TMPro;
using UnityEngine;

/// <summary>
/// Asks the player's name for the tournaments' leaderboards and sends it to the game server.
/// </summary>
public class UserInputDialog : BaseDialog
{
    [SerializeField] private TMP_InputField _input;

    public void OnOkClick()
    {
        if (string.IsNullOrWhiteSpace(_input.text))
        {
            return;
        }

        GameServer.Instance.M3Tournament.SetName(_input.text.Trim(),
            status => CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted }));
    }
}
