
/// <summary>
/// Tutorial for the journal's story photos. Stage 0 caches the journal dialog and force-opens the
/// journal. Stage 1, which the tab click handler triggers, opens the story photo tab.
/// </summary>
public class UIFUEObjectStoryPhotos : UIRichFUEObject
{
	private JournalDialog _journalWindow;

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
		_journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenJournal();
	}

	private void OnSwitchStage1()
	{
		// Relies on the dialog cached in stage 0.
		_journalWindow.OpenStoryPhotoTab(true);
	}

	public void OnHistoryPhotosTabClick()
	{
		SwitchStage(1);
	}
}
