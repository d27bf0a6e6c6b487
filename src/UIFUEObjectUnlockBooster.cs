/*
 * Tutorial for unlocking a booster in the match-3 level dialog. Stage 0 blocks escaping the
 * window, puts circleMask on the booster button and installs FUEUpdate. Stage 1, which the button
 * handler triggers, re-allows escape and clicks the booster.
 */
using UnityEngine;

public class UIFUEObjectUnlockBooster : UIRichFUEObject 
{
	public BoosterType boosterType;
	public Transform circleMask;

	private Match3LevelDialog _match3TaskWindow;
	private UIBoosterElement _boosterElement;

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
		_match3TaskWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<Match3LevelDialog>("Match3LevelDialog");
		// Escape stays blocked from stage 0 until stage 1 releases it.
		_match3TaskWindow.SetPreventWindowEscape(true);

		_boosterElement = _match3TaskWindow.GetBoosterElement(boosterType);
		
		if (_boosterElement != null)
		{
			// Placed once here; FUEUpdate then keeps the mask on the button as it moves.
			circleMask.position = _boosterElement.boosterButton.transform.position;
		}

		// FUEUpdate is handed to the base class's update hook, so it runs after this stage switch.
		SetUpdateAction(FUEUpdate);
	}

	private void OnSwitchStage1()
	{
		_match3TaskWindow.SetPreventWindowEscape(false);
		_match3TaskWindow.OnBoosterButtonClick(boosterType, false);
	}

	public void OnBoosterButtonClick()
	{
		SwitchStage(1);
	}

	private void FUEUpdate()
	{
		// Skips the update when the dialog or the booster element was not found.
		if (_match3TaskWindow != null && _boosterElement != null)
		{
			// The mask follows the button only while the dialog is open, and keeps its last
			// position otherwise.
			if (_match3TaskWindow.IsOpened)
			{
				circleMask.position = _boosterElement.boosterButton.transform.position;
			}
		}
	}
}
