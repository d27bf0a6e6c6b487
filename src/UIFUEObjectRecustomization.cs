/*
 * Guides re-customizing a building without the rich stage system. OnOpen moves and freezes the
 * camera at FUE priority and shows a marker at a fixed world point. Update then tracks its own
 * _stageIndex. When the customize dialog closes, it advances to stage 1 and releases the camera.
 * When the dialog reopens, it closes the tutorial window. Camera freeze and priority are set in
 * OnOpen and restored in Update.
 */
using DG.Tweening;
using UnityEngine;

public class UIFUEObjectRecustomization : UIFUEObject
{
	public UIMapAttachedElement benchAttach;
	public Vector3 cameraTarget;
	public Vector3 worldPosition;
	
	private CustomizeBuildingDialog _customizeBuildingWindow;
	private UIGameWindow _uiGameWindow;
	private CameraController _cameraController;

	/// <summary>
	/// Local stage counter that Update drives; it is reset in OnOpen and kept separate from the
	/// base class's stage.
	/// </summary>
	private int _stageIndex = 0;

	public override void OnOpen(GameFUEDialog fueWindow)
	{
		base.OnOpen(fueWindow);

		_stageIndex = 0;

	    _cameraController = MonoSingleton<GameController>.Instance.GetMainCamera();
		_cameraController.MoveCameraByTargetPosition(cameraTarget, _cameraController.defaultLerpValue, CameraController.CommandPriority.FUE);
		// Left at FUE priority until Update resets it to Default.
		_cameraController.MinCommandPriority = CameraController.CommandPriority.FUE;
		_cameraController.IsFreezed = true;

		benchAttach.gameObject.SetActive(true);
		benchAttach.enabled = true;
		// With a null target, GetMapPosition returns the offset itself, so worldPosition acts as
		// an absolute world anchor.
		benchAttach.SetTarget(null, worldPosition);

		_customizeBuildingWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CustomizeBuildingDialog>(
			"CustomizeBuildingDialog");

		_uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
	}

	private void Update()
	{
		// Stage 0 waits for the customize dialog to close.
		if (_stageIndex == 0)
		{
			if (!_customizeBuildingWindow.IsOpened)
			{
				benchAttach.gameObject.SetActive(false);

				// Set before SwitchStage, so the stage 1 block below sees the new value in this
				// same frame; it acts only once the dialog is open again.
				_stageIndex = 1;
				SwitchStage(1);
				_cameraController.MinCommandPriority = CameraController.CommandPriority.Default;
				_cameraController.IsFreezed = false;
			}
			else
			{
				// While the customize dialog is still open, a dialog found under the name
				// GameFUEDialog ends this tutorial. It hides the marker, stops Update, closes the
				// window and releases the camera.
				if (ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("GameFUEDialog")!=null)
				{
					benchAttach.gameObject.SetActive(false);
					// Disabling the component stops Update from running again.
					enabled = false;
					_fueWindow.Close();
					_cameraController.MinCommandPriority = CameraController.CommandPriority.Default;
					_cameraController.IsFreezed = false;
					return;
				}
			}
		}
	
		if(_stageIndex == 1)
		{
			if (_customizeBuildingWindow.IsOpened)
			{
				// Stage 1 ends the tutorial as soon as the customize dialog reopens.
				enabled = false;
				_fueWindow.Close();
			}
		}
	}
}
