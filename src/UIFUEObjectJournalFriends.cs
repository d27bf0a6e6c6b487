
/// <summary>
/// Tutorial for the journal's friends tab. Stage 0 caches the journal dialog and force-opens the
/// journal from the game window. Stage 1 opens the friends tab on the cached dialog.
/// </summary>
public class UIFUEObjectJournalFriends : UIRichFUEObject 
{
	JournalDialog _journalWindow;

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
		_journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenJournal();
	}

	public void OnSwitchStage1()
	{
		// Uses the dialog cached in stage 0, so stage 0 must run first.
		_journalWindow.OpenJournalFriendsTab(true);
	}
}
