/*
 * Stage 0 of a quest tutorial. It finds a journal quest that can be bought with coins, then keeps
 * the current stage's circle mask on that quest's money-complete button every update.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class UIFUEQuestByCoins : UIRichFUEObject
{
	public override void SwitchStage(int stageIndex)
	{
		base.SwitchStage(stageIndex);

		switch (stageIndex)
		{
			case 0:
				OnSwitchStage0();
				break;
		}
	}

	private void OnSwitchStage0()
	{
		JournalDialog journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");

		// Выбираем первый квест, который подходит для прохождения за золото и для которого не подходит пройти за друзей
		UIQuestElement posMoneyQuest = journalWindow.questsContainer.GetAllAvailableQuests().FirstOrDefault(x => !x.GetQuest().CanPassQuestByFrendies() && x.GetQuest().CanBuy);

		if (posMoneyQuest != null)
		{
			// With no configured stages, GetcurrentStage has nothing to position, so no update
			// action is set.
			if (stages.Length > 0)
			{
				// The button transform is captured once, so the closure keeps tracking that one
				// quest element.
				Transform moneyBut = posMoneyQuest.ButtonMoneyComplete.transform;
				
				SetUpdateAction(() =>
				{
					// Unity's overloaded null check also turns true once the button object is
					// destroyed, which stops the repositioning.
					if (moneyBut != null)
					{
						GetcurrentStage().circleMask.position = moneyBut.position;
					}
				});
			}
		}
	}
}
