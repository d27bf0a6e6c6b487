
/// <summary>
/// Shop tutorial in the journal. Stage 0 hides the journal's tutorial elements. Stage 1 opens the
/// shop tab if it is not already open. Stage 2 runs OnCloseWindow.
/// </summary>
public class UIFUEShop : UIRichFUEObject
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
			case 2:
				OnCloseWindow();
				break;
		}
	}

	private void OnSwitchStage0()
	{
		// The static dialog is looked up again in each stage rather than cached.
		JournalDialog journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		
		journalWindow.HideFUEElements();
	}

	private void OnSwitchStage1()
	{
		JournalDialog journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");

		// Checked so an already open shop tab is not opened a second time.
		if (!journalWindow.IsMyShopTabOpened)
		{
			journalWindow.OpenShopTab(true);
		}
	}

	private void OnCloseWindow()
	{
		
	}
}
