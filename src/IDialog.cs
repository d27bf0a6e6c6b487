/*
 * Dialog opened with an optional close callback and arguments, then closed.
 */
using System;

public interface IDialog
{
    void Open(Action<PopupCallbackParameters> onClose = null, params object[] param);
    void Close();   
}
