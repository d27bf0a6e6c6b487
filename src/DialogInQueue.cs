/*
 * Deferred dialog request that stores the id, close callback and open arguments. When dequeued, it
 * replays them through the located IDialogManager.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DialogInQueue<TDialog> : IDialogInQueue where TDialog : BaseDialog
{
	public Action<PopupCallbackParameters> onClose;
	private object[] param;
	public string id;

	public DialogInQueue(string dialogId, object[] param, Action<PopupCallbackParameters> onClose)
	{
		this.param = param;
		this.id = dialogId;
		this.onClose = onClose;
	}

	public string GetIdDialog()
	{
		return id;
	}

	public void OpenDialogWithParams()
	{
		// The type argument is fixed to BaseDialog, so TDialog does not affect how the dialog is
		// opened.
		ManagerLocator.Get<IDialogManager>().Open<BaseDialog>(id, onClose, param);
	}
}
