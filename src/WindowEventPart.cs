/*
 * Opens an event's window for chosen callers. TestWindow opens the dialog named after the _window
 * asset only when the invoker key is listed and the event is available and started, and returns
 * whether it opened it. CloseWindow closes that dialog by name.
 */
using UnityEngine;
using System.Collections.Generic;


public class WindowEventPart : EventPart
{
    [SerializeField] private AssetBundleGameObject _window;
    [SerializeField] private List<string> _invokerKeys;

    private string _windowName;

    public override void OnInit()
    {
    }

    public bool TestWindow(UISpecialEventParams parameters = null)
    {
        if (parameters == null) return false;

        if (!_invokerKeys.Contains(parameters.invokerKey)) return false;

        if (!EventItem.IsAvailable()) return false;

        if (!EventItem.IsStarted()) return false;

        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>(_window.GetSource().name, null, EventItem, parameters);
        return true;
    }

    public void CloseWindow()
    {
        ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>(_window.GetSource().name).Close();
    }
}
