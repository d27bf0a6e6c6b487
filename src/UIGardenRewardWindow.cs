using System;
using UnityEngine;

/// <summary>
/// Shows a garden plant's reward; the callback runs when the player takes it.
/// </summary>
public class UIGardenRewardWindow : UIBaseWindow
{
    [SerializeField]
    private UIRewardItem _rewardItem;

    private Action<PopupCallbackParameters> _callback;

    public void SetData(BaseReward reward)
    {
        _rewardItem.SetRewardByData(reward, false);
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback)
    {
        _callback = callback;
        OpenWindow();
    }

    public void OnAcceptButtonClick()
    {
        CloseWindow();
        var callback = _callback;
        _callback = null;
        if (callback != null)
            callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }
}
