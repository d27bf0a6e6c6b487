/*
 * Stage 0 of a quest tutorial. It picks the first journal quest that can be passed with friends
 * and keeps the current stage's circle mask on its friends-complete button every update.
 */
using System.Linq;

public class UIFUEQuestByFrendies : UIRichFUEObject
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
		
		// Выбираем первый квест, который подходит для прохождения по друзьям
		UIQuestElement posFrendiesQuest = journalWindow.questsContainer.GetAllAvailableQuests().FirstOrDefault(x => x.GetQuest().CanPassQuestByFrendies());

		// No matching quest means no update action, so the mask stays where the stage placed it.
		if (posFrendiesQuest != null)
		{
			if (stages.Length > 0)
			{
				SetUpdateAction(() =>
				{
					// The closure holds the quest element found at stage 0 and reads its button
					// position on every update.
					GetcurrentStage().circleMask.position = posFrendiesQuest.ButtonFrendiesComplete.transform.position;
				});
			}
		}
	}
}
