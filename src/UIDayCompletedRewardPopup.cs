/*
 * Hides the game window's bottom elements while this reward popup is open and shows them again on
 * close.
 */
using UnityEngine;

public class UIDayCompletedRewardPopup : UIMultiRewardPopup
{
	public override void OpenWindow()
	{
		base.OpenWindow();
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideBottomElements();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowBottomElements();
	}
}
