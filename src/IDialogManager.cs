/*
 * Dialog manager for two families. BaseDialog types are opened directly, queued, or loaded from
 * resources, then found, closed or removed by type, name or instance. BaseDialogAdvanced dialogs
 * are fetched by name and added to or removed from the queue. StopShowQueue, ProccessDialogs,
 * OpenNextDialogInQueue and ClearDialogsQueue drive that queue, while CloseAllOpenedDialogs takes
 * an Action to run after closing.
 */
using System;
using System.Collections.Generic;

public interface IDialogManager : IManager
{
    bool StopShowQueue { get; set; }
    void Open<TDialog>(string dialogName, Action<PopupCallbackParameters> callback = null, params object[] prms) where TDialog : BaseDialog;
    void OpenInQueue<TDialog>(string dialogName, Action<PopupCallbackParameters> callback = null, params object[] prms) where TDialog : BaseDialog;
    void OpenFromRes<TDialog>(string dialogId, Action<PopupCallbackParameters> onClose = null, params object[] param) where TDialog : BaseDialog;
    void Close<T>() where T : BaseDialog;
    BaseDialog GetOpenedDialog<TDialog>() where TDialog : BaseDialog;
    void ProccessDialogs();
    bool HasOpenedDialogs();
    void RemoveDialog(BaseDialog dialog);
    BaseDialog GetLastDialog();
    void OpenNextDialogInQueue();
    void CloseAllOpenedDialogs(Action onClose);
    IEnumerable<BaseDialog> GetDialogs();
    BaseDialog GetDialogByName<TDialog>(string dialogId) where TDialog: BaseDialog;

    T GetStaticDialog<T>(string name) where T : BaseDialogAdvanced;
    void AddStaticDialogInQueue<T>(T dialog) where T : BaseDialogAdvanced;
    void RemoveStaticDialogInQueue<T>(T dialog, bool isNeedToOPenNextDialog) where T : BaseDialogAdvanced;
    void ClearDialogsQueue();
}
