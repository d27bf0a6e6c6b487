
/// <summary>
/// Tutorial for building customization. Stage 1 selects a skin in the static customize-building
/// dialog. Stage 2 presses that dialog's accept button.
/// </summary>
public class UIFUEObjectCustomization : UIRichFUEObject 
{
	public override void SwitchStage(int stageIndex)
	{
		base.SwitchStage(stageIndex);

		switch (stageIndex)
		{
			case 1:
				OnSwitchStage1();
				break;
			case 2:
				OnSwitchStage2();
				break;
		}
	}

	/// <summary>
	/// The default index 0 is used when the stage is reached through SwitchStage;
	/// OnCustomizeButtonClick passes the clicked building instead.
	/// </summary>
	public void OnSwitchStage1(int buildingIndex = 0)
	{
		var customizeBuildingDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog");

		customizeBuildingDialog.SelectBuildingSkin(buildingIndex);
	}

	private void OnSwitchStage2()
	{
		var customizeBuildingDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CustomizeBuildingDialog>("CustomizeBuildingDialog");

		customizeBuildingDialog.OnAcceptButtonClick();
	}

	public void OnCustomizeButtonClick(int buildingIndex)
	{
		// Calls the base switch directly so the override does not run OnSwitchStage1 with index 0
		// before the clicked building is selected.
		base.SwitchStage(1);
		OnSwitchStage1(buildingIndex);
	}
}
