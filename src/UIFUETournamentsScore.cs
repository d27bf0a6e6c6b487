/*
 * Stage 0 runs OnStage1, which makes the current stage's circle mask track the tournament panel's
 * fueTransform on the complete-level dialog every update.
 */
using DG.Tweening;
using UI.Window;
using UnityEngine;

public class UIFUETournamentsScore : UIRichFUEObject
{
	public override void SwitchStage(int stageIndex)
	{
		base.SwitchStage(stageIndex);

		switch (stageIndex)
		{
			case 0:
				OnStage1();
				break;
		}
	}

	private void OnStage1()
	{
		// The as cast yields null when no CompleteLevelDialog is found, and then no update action
		// is set.
		CompleteLevelDialog dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("CompleteLevelDialog") as CompleteLevelDialog;

		if (dialog != null)
		{
			SetUpdateAction(() =>
			{
				GetcurrentStage().circleMask.position = dialog.GetM3TournamentPanel().fueTransform.position;
			});
		}
	}
}
