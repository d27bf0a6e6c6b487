
/// <summary>
/// First-purchase tutorial. Stage 0 opens the journal through the game window and switches it to
/// the shop tab. OnCloseWindow closes the tutorial window.
/// </summary>
public class UIFUEShopFirstBuy : UIRichFUEObject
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
		// The journal is opened through the game window before the static dialog is fetched and
		// its tab is changed.
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
		JournalDialog journalWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");

		if (!journalWindow.IsMyShopTabOpened)
		{
			journalWindow.OpenShopTab(true);
		}
	}
	
	private void OnSwitchStage1()
	{
	
	}
	
	public void OnCloseWindow()
	{
		// This closes the tutorial window, not the journal.
		_fueWindow.Close();
	}
}
