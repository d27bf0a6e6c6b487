/*
 * A window that subscribes to the social controller's Facebook login event when it opens, closes
 * when that event fires, and unsubscribes when it closes.
 */
using System;

[Obsolete]
public class UIFacebookBackGround : UIBaseWindow
{
    public override void OpenWindow()
    {
        base.OpenWindow();
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin += CloseFbNativeLoginWindowCallBack;
    }

    public void CloseFbNativeLoginWindowCallBack(bool result)
    {
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        MonoSingleton<SocialController>.Instance.FriendsPlatform.OnFbLogin -= CloseFbNativeLoginWindowCallBack;
    }
}
