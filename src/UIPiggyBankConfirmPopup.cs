/*
 * Confirmation popup for a piggy bank event. Init casts the event item, OpenWindow shows the
 * item's confirm text, and the two button actions close the popup reporting Denied or Accepted in
 * the callback parameters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPiggyBankConfirmPopup : UIEventWindow
{
	protected PiggyBankEventItem m_PiggyBankEventItem;
	protected PiggyBankBuyIapEventPart m_PiggyBankBuyIapPart;

	[SerializeField] protected TMP_Text m_ConfirmText;
	[SerializeField] protected Button m_ContinueButton;
	[SerializeField] protected Button m_CloseButton;

	public override void Init(SpecialEventItem item)
	{
		base.Init(item);

		// The cast throws for any other item type, and OpenWindow relies on this field, so Init
		// must run first.
		m_PiggyBankEventItem = (PiggyBankEventItem) item;
	}

	public override void OpenWindow()
	{
		// The popup stays closed unless the event is available, started and not yet ended.
		if(
			!m_PiggyBankEventItem.IsAvailable() ||
			!m_PiggyBankEventItem.IsStarted()  ||
			 m_PiggyBankEventItem.IsEventEnd())
		{
			return;
		}
		base.OpenWindow();

		// The close button is hidden while the bank is full.
		m_CloseButton.gameObject.SetActive(!m_PiggyBankEventItem.IsFull);

		m_ConfirmText.text = m_PiggyBankEventItem.GetConfirm();
	}

	public void OnDenyButtonAction()
	{
		CloseWindow(new PopupCallbackParameters()
		{
			CallbackType = PopupCallbackType.Denied,
		});
	}

	public void OnConfirmButtonAction()
	{
		CloseWindow(new PopupCallbackParameters()
		{
			CallbackType = PopupCallbackType.Accepted,
		});
	}
}
