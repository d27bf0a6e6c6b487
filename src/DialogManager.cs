/*
 * Creates, tracks and closes dialog instances under one parent transform. Open instantiates a
 * dialog by id through ResourceLocator and records it in _openedDialogs. It also wires a close
 * callback that removes the dialog and, once nothing else is open, pulls the next request from
 * dialogsQueue. Queue draining pauses while StopShowQueue is set or an ActionManager sequence is
 * running. Static dialogs are pre-instantiated inactive from references flagged IsStatic and
 * tracked separately; they count as open only after AddStaticDialogInQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;
using Object = UnityEngine.Object;

public class DialogManager : IDialogManager, IManager
{
	private Transform _dialogsParent;

	private List<BaseDialog> _staticDialogs;
	/// <summary>
	/// Holds at most one instance per nameId, because every open path checks for the id first.
	/// </summary>
	private List<BaseDialog> _openedDialogs; 

	public Queue<IDialogInQueue> dialogsQueue = new Queue<IDialogInQueue>();
	/// <summary>
	/// A true value halts queue draining; it is exposed as StopShowQueue.
	/// </summary>
	private bool showQueue;


    public DialogManager(Transform dialogsParent)
	{
		_dialogsParent = dialogsParent;
		_openedDialogs = new List<BaseDialog>();
	}

	public bool StopShowQueue {
		get { return showQueue;}
		set { showQueue = value; }
	}
    #region Open Dialog

    /// <summary>
    /// Opens the dialog.
    /// </summary>
    /// <typeparam name="TDialog">The dialog which we want to open.</typeparam>
    /// <param name="onClose">Action that will be invoked when dialog close.</param>
    /// <param name="param">Initialization params for window</param>
    public void Open<TDialog>(string dialogId, Action<PopupCallbackParameters> onClose = null, params object[] param)
        where TDialog : BaseDialog
    {
        // If a dialog with the same id is already open, the call does nothing, and this onClose is
        // never invoked.
        var existingDialog = _openedDialogs.FirstOrDefault(x => x.nameId.Equals(dialogId));
        if (existingDialog != null)
            return;

        var dialog = CreateDialog<TDialog>(dialogId);
        // OnCreateDialog runs before activation and Open; OpenFromRes skips this step.
        dialog.OnCreateDialog();
        dialog.gameObject.SetActive(true);
        dialog.Open(x =>
        {
            _openedDialogs.Remove(dialog);
            if (onClose != null) onClose(x);
            // The queue advances only after the last open dialog closes. For example, with two
            // stacked dialogs, the next queued one appears only after both have closed.
            if (_openedDialogs.Count <= 0 && dialogsQueue.Count >= 1)
                OpenNextDialogInQueue();
        }, param);
    }

    /// <summary>
    /// Opens the dialog.
    /// </summary>
    /// <typeparam name="TDialog">The dialog which we want to open.</typeparam>
    /// <param name="onClose">Action that will be invoked when dialog close.</param>
    /// <param name="param">Initialization params for window</param>
    public void OpenFromRes<TDialog>(string dialogId, Action<PopupCallbackParameters> onClose = null, params object[] param)
        where TDialog : BaseDialog
    {
        var existingDialog = _openedDialogs.FirstOrDefault(x => x.nameId.Equals(dialogId));
        if (existingDialog != null)
            return;

        var dialog = CreateDialog<TDialog>(dialogId, true);
        dialog.gameObject.SetActive(true);
        dialog.Open(x =>
        {
            _openedDialogs.Remove(dialog);
            if (onClose != null) onClose(x);  
        }, param);
    }

	public void OpenInQueue<TDialog>(string dialogId, Action<PopupCallbackParameters> onClose = null, params object[] param) where TDialog : BaseDialog
	{
		// Holds the queued entry with this id, or null.
		var isExistDialogInQueue = dialogsQueue.FirstOrDefault(f => f.GetIdDialog().Equals(dialogId));
		// Captured before enqueueing, so an empty queue means this request may open at once.
		var isOpenedDialog = dialogsQueue.Count <= 0;
		
		// Traced cases: with an empty queue, the request is enqueued and immediately dequeued if
		// nothing is open. A new id on a non-empty queue waits. A duplicate id is not enqueued,
		// but if no dialog is open the queue head is opened now.
		if (isExistDialogInQueue == null)
		{
 			dialogsQueue.Enqueue(new DialogInQueue<TDialog>(dialogId, param, onClose));  
		}
		else if (_openedDialogs.Count <= 0)
		{
			OpenNextDialogInQueue();
			isOpenedDialog = false;
		}

		if (isOpenedDialog)
			OpenNextDialogInQueue();
	}

	public void OpenNextDialogInQueue()
	{
		if(StopShowQueue)
			return;

		// Dequeue happens only when a dialog can actually open, so a blocked request stays at the
		// head.
		if (dialogsQueue.Count > 0 && _openedDialogs.Count == 0)
		{
			if (MonoSingleton<ActionManager>.Instance.IsRunning) return;
			dialogsQueue.Dequeue().OpenDialogWithParams();
		}
	}

    #endregion

    private BaseDialog CreateDialog<TDialog>(string idDialog, bool isFromRes = false) where TDialog : BaseDialog
    {
        if (
            _openedDialogs.FirstOrDefault(x => x.nameId.Equals(idDialog)) == null)
        {
            // The instance is tracked before Open runs so its close callback can find and remove
            // it.
            var obj = ResourceLocator.GetInstance<TDialog>(idDialog, isFromRes);
            obj.transform.SetParent(_dialogsParent, false);
            _openedDialogs.Add(obj);
            return obj;
        }
       
        // Reached only when the id is already tracked; Open and OpenFromRes return before getting
        // here in that case.
        return _openedDialogs.FirstOrDefault(x => x.nameId.Equals(idDialog));
    }

    private BaseDialog CreateCustomDialog(string nameDialog)
    {
        var dialog = ResourceLocator.GetInstance<BaseDialog>(nameDialog);
        dialog.transform.SetParent(_dialogsParent, false);
        return dialog;
    }

    public void Close<T>() where T : BaseDialog
    {
        if (_openedDialogs.Count == 0) return;
        // Matches the first open dialog of type T, not by id. The Remove below is harmless if the
        // close callback already removed it, because List.Remove just returns false.
        var dialog = _openedDialogs.Find(s => s is T);
        if (dialog != null)
        {
            dialog.Close();
            _openedDialogs.Remove(dialog);
            OpenNextDialogInQueue();
        }
    }

	public void RemoveDialog(BaseDialog dialog)
	{
		_openedDialogs.Remove(dialog);
	}

    #region Opened dialogs

    public bool HasOpenedDialogs ()
    {
        return _openedDialogs.Count > 0;
    }

	public BaseDialog GetLastDialog()
	{
		if (HasOpenedDialogs())
			return _openedDialogs.Last();
		return null;
	}

    public BaseDialog GetOpenedDialog<TDialog>() where TDialog : BaseDialog
    {
        // TDialog is ignored; this returns the most recently added dialog, the same as
        // GetLastDialog.
        if (_openedDialogs.Count > 0)
            return _openedDialogs[_openedDialogs.Count - 1];
        else
            return null;
    }

	public BaseDialog GetDialogByName<TDialog>(string dialogId) where TDialog:BaseDialog
	{
        if (!HasOpenedDialogs())
            return null;
		
		var dialog = _openedDialogs.Find(s => s.nameId.Equals(dialogId));
        if (dialog == null)
            return null;

		return dialog;
	}

    #endregion

    #region Static Dialogs

    public void ProccessDialogs()
    {
        // Requires RegisterDialogs to have set DialogDataBaseSO. Each static reference is
        // instantiated by its source's nameId into a freshly created list.
        var staticDialogs = ResourceLocator.DialogDataBaseSO.dialogs.Where(s => s.IsStatic);
        _staticDialogs = new List<BaseDialog>();
        foreach (var dialog in staticDialogs)
        {
            CreateStaticDialog(dialog.GetSource().nameId);
        }
    }

    private BaseDialogAdvanced CreateStaticDialog(string nameId)
    {
        // Created inactive and kept out of _openedDialogs, so a static dialog neither blocks the
        // queue nor counts as open.
        var obj = ResourceLocator.GetInstance<BaseDialogAdvanced>(nameId);
        obj.transform.SetParent(_dialogsParent, false);
        obj.gameObject.SetActive(false);
        _staticDialogs.Add(obj);
        return obj;
    }

    #endregion

    public void CloseAllOpenedDialogs(Action onCLose = null)
    {
        // Close callbacks remove items from _openedDialogs, so a copy is walked.
        _openedDialogs.ToList().ForEach(s => s.Close());
        if (onCLose != null)
            onCLose();
    }

    public IEnumerable<BaseDialog> GetDialogs()
    {
        // Returns the live list, so callers see later additions and removals.
        return _openedDialogs;
    }

    public T GetStaticDialog<T>(string name) where T : BaseDialogAdvanced
    {
        // A missing static dialog is created on demand. _staticDialogs must already exist from
        // ProccessDialogs, or this lookup throws.
        var dialog = _staticDialogs.FirstOrDefault(x => x.nameId.Equals(name));
        if (dialog == null)
        {
            dialog = CreateStaticDialog(name); 
            dialog.OnCreateDialog();
        }
    
        // If the instance is not a T, the as cast returns null.
        return dialog as T;
    }

	public void AddStaticDialogInQueue<T>(T dialog) where T : BaseDialogAdvanced
	{
		// Adding it here makes the static dialog count as open and holds back the queue until
		// RemoveStaticDialogInQueue.
		var isOpenedDialog = _openedDialogs.FirstOrDefault(x => x.nameId.Equals(dialog.nameId));
		if(isOpenedDialog == null)
			_openedDialogs.Add(dialog);
	}

	public void RemoveStaticDialogInQueue<T>(T dialog, bool isNeedToOPenNextDialog ) where T : BaseDialogAdvanced
	{
		_openedDialogs.Remove(dialog);
		// The caller decides whether this removal should let the next queued dialog open.
		if(isNeedToOPenNextDialog)
			OpenNextDialogInQueue();
	}

	public void ClearDialogsQueue()
	{
		dialogsQueue.Clear();
	}
}
