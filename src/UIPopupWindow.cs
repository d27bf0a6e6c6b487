using System;

/// <summary>
/// A window opened with a callback that learns how it was closed.
/// </summary>
public class UIPopupWindow : UIBaseWindow
{
    protected Action<PopupCallbackParameters> _callback;

    public virtual void OpenPopup(Action<PopupCallbackParameters> callback = null)
    {
        _callback = callback;
        OpenWindow();
    }

    /// <summary>
    /// Closes the window, then hands the result to the callback given at opening (once).
    /// </summary>
    public virtual void CloseWindow(PopupCallbackParameters parameters)
    {
        var callback = _callback;
        _callback = null;

        CloseWindow();

        if (callback != null)
        {
            callback(parameters);
        }
    }
}
