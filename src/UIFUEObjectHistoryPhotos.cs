
/// <summary>
/// Tutorial for the journal's history photos. Stage 0 caches the journal dialog and opens the
/// journal. Stage 1 opens the history photos tab. Stage 2 closes the tutorial window. The button
/// handlers advance the stages.
/// </summary>
public class UIFUEObjectHistoryPhotos : UIRichFUEObject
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
			case 2:
				OnSwitchStage2();
				break;
		}
	}

	public void OnSwitchStage0()
	{
		// Cached here for stage 1, which depends on stage 0 having run first.
		_journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
	}

	public void OnSwitchStage1()
	{
		_journalWindow.OpenHistoryPhotosTab(true);
	}

	public void OnSwitchStage2()
	{
		_fueWindow.Close();
	}

	public void OnHistoryPhotosTabClick()
	{
		SwitchStage(1);
	}

	public void OnCloseButtonClick()
	{
		SwitchStage(2);
	}
}
