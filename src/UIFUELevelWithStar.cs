/// <summary>
/// Extends the rich first-use tutorial object: each stage switch runs the base class first, then a
/// handler for stage 0 or 1. Other indices get only the base behaviour.
/// </summary>
public class UIFUELevelWithStar : UIRichFUEObject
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
			OnCloseWindow();
			break;
		}
	}

	private void OnSwitchStage0()
	{
	}

	private void OnSwitchStage1()
	{
		JournalDialog staticDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<JournalDialog>("JournalDialog");
		if (!staticDialog.IsMyShopTabOpened)
		{
			staticDialog.OpenShopTab(true);
		}
	}

	private void OnCloseWindow()
	{
	}
}
