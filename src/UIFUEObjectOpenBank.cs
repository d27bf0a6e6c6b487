
/// <summary>
/// Bank tutorial: reaching stage 1, which the bank button triggers, marks the bank tutorial as
/// shown in the saved purchase history.
/// </summary>
public class UIFUEObjectOpenBank : UIRichFUEObject 
{
	public override void SwitchStage(int stageIndex)
	{
		base.SwitchStage(stageIndex);
		
		if (stageIndex == 1)
		{
			Assets.Scripts.Core.StorageController.Instance.IAPHistory.IsBankFUEShowed = true;
		}		
	}
    
	public void OnBankButtonClick()
	{
		SwitchStage(1);
	}
}
