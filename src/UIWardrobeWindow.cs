/*
 * Wardrobe window that initialises its container when created and refreshes it on each open. The
 * parameterless CloseWindow forwards to the base overload with true.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Types;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI screen wardrobe
/// </summary>
internal class UIWardrobeWindow : UIBaseWindow
{
	public UIWardrobeContainer WardrobeContainer;

	public override void CloseWindow() {
		CloseWindow(true);
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		WardrobeContainer.UpdateContainer();
	}

	protected override void CreateWindow()
	{
		base.CreateWindow();
		WardrobeContainer.Init();
	}
}
