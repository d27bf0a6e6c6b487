/*
 * Runs the two-stage tutorial for a newly available event currency, reading the currency from the
 * EventFueParams of the owning tutorial window. Stage 0 keeps the tutorial's circle mask on the
 * game window's currency counter each update, but only when that counter shows the event's
 * currency. Stage 1 opens the journal, moves the first available quest priced in that currency to
 * the front of its siblings, and keeps the mask on that quest's currency button.
 */
using System.Linq;
using UnityEngine;

public class UIFueNewCurrencyAvailable : UIRichFUEObject
{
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

	private void OnSwitchStage0()
	{
		UIGameWindow window = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
		if (!(window == null))
		{
			EventFueParams eventFueParams = _fueWindow.FUEParams as EventFueParams;
			CrossCurrency crossCurrency = eventFueParams.EventItem.GetPart<CurrencyPart>().currencyType;
			if (crossCurrency == window.CCUpdater.Currency)
			{
				SetUpdateAction(delegate
				{
					GetcurrentStage().circleMask.position = window.CCUpdater.ThisObject.transform.position;
				}, true);
			}
		}
	}

	private void OnSwitchStage1()
	{
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
		EventFueParams eventFueParams = _fueWindow.FUEParams as EventFueParams;
		CrossCurrency currencyType = eventFueParams.EventItem.GetPart<CurrencyPart>().currencyType;
		JournalDialog staticDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		UIQuestElement uIQuestElement = staticDialog.questsContainer.GetAllAvailableQuests().FirstOrDefault((UIQuestElement x) => x.GetQuest().TypeCurrency == currencyType);
		if (!(uIQuestElement == null))
		{
			uIQuestElement.transform.SetAsFirstSibling();
			Transform moneyBut = uIQuestElement.CurrencyCompleteBytton.transform;
			SetUpdateAction(delegate
			{
				// Unity's overloaded null check also catches a destroyed button, so the mask stops
				// following it once the row is removed.
				if (moneyBut != null)
				{
					GetcurrentStage().circleMask.position = moneyBut.position;
				}
			}, true);
		}
	}
}
