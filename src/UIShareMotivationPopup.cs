/*
 * Popup that starts a native share of a completed level and closes itself when a SocialPostShared
 * UI event arrives.
 */
using UnityEngine;

public class UIShareMotivationPopup : UIPopupWindow
{
    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        switch (args.eventType)
        {
            case UIEventType.SocialPostShared:
                CloseWindow();
            break;
        }
    }

    public override void CloseWindow()
    {
        // The callback fires with None on every close, whether or not a share happened.
        if (_callback != null)
        {
            _callback(new PopupCallbackParameters { CallbackType = PopupCallbackType.None });
        }
        base.CloseWindow();
    }

    public void OnShareButtonClick()
    {
        SocialController.Instance.ShareNative(SocialShareType.LevelCompleted);
    }
}
