/*
 * Tutorial for a new mail. Stage 0 places circleMask over the first mail notification in the game
 * window. Stage 1, which OnMailClick also triggers, clicks that notification.
 */
using UnityEngine;

public class UIFUEObjectNewMail : UIRichFUEObject
{	
	public Transform circleMask;
	
	private UIMailNotificationElement _mailNotificationElement;
	
	public override void SwitchStage(int stageIndex)
	{
		base.SwitchStage(stageIndex);

		switch (stageIndex)
		{
			case 0:
				OnSwitchStage0();
				break;
			case 1:
				OnSwitchStage1();
				break;
		}
	}


	public void OnSwitchStage0()
	{
		var gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

		var notificationPanel = gameUI.notificationsPanel;
		
		// Kept for stage 1, which clicks this same element.
		_mailNotificationElement = notificationPanel.GetFirstMailNotification();

		if (_mailNotificationElement != null)
		{
			// When there is no mail notification, the mask keeps its current position.
			circleMask.position = _mailNotificationElement.transform.position;
		}
		
	}

	public void OnSwitchStage1()
	{
		// Null when stage 0 found no notification, in which case stage 1 does nothing.
		if (_mailNotificationElement!=null)
		{
			_mailNotificationElement.OnButtonClick();
		}
	}

	public void OnMailClick()
	{
		SwitchStage(1);
	}
}
