/*
 * Closes a dialog after a fixed half-second delay for its close animation, and deactivates the
 * object only if it was not reopened during that time. CloseImmideatly skips both the animation
 * and the delay.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

public class BaseDialogAdvanced : BaseDialog 
{
	public override void Close()
	{
		if (OnClose != null)
			OnClose(new PopupCallbackParameters
			{
				CallbackType = PopupCallbackType.None
			});
		if (_dialogAnimation != null)
			_dialogAnimation.Play(_closeAnimationName);

		IsOpened = false; 
		InvokeHelper.Invoke(CloseDialog, 0.5f);
	}

	void CloseDialog()
	{
		// If IsOpened became true again within the delay, the deferred deactivation leaves the
		// dialog visible.
		if (!IsOpened)
			gameObject.SetActive(false);
	}

	public override void CloseImmideatly()
	{
		if (OnClose != null)
			OnClose(new PopupCallbackParameters{CallbackType = PopupCallbackType.None});

		IsOpened = false;
		gameObject.SetActive(false);
	}
}
