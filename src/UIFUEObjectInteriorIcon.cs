/*
 * Points a tutorial arrow at a building's interior icon. Stage 0 finds the icon by _buildingId and
 * reparents _arrowTr onto it, offset by _arrowFixPos. Stage 1 moves the arrow back under this
 * object.
 */
using UnityEngine;

public class UIFUEObjectInteriorIcon : UIRichFUEObject
{
	private UIGameWindow _gameUI;
	private BuildingInteriorIcon _interactionIcon;

	[SerializeField] private string _buildingId;
	[SerializeField] private Transform _arrowTr;
	[SerializeField] private Vector3 _arrowFixPos;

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

	public void OnSwitchStage0()
	{
		_gameUI = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

		// Without the game window the arrow is left where it is.
		if (_gameUI == null)
		{
			return;
		}
		
		_interactionIcon = _gameUI.iconsContainer.GetInteriorIcon(_buildingId);
		
		if (_interactionIcon != null)
		{
			// Parenting to the icon makes the arrow follow it; the offset is applied in world
			// space.
			_arrowTr.SetParent(_interactionIcon.transform);
			_arrowTr.position = _interactionIcon.transform.position + _arrowFixPos;
		}
	}

	public void OnSwitchStage1()
	{
		// Reparented back so the arrow does not stay on the icon after the tutorial.
		_arrowTr.SetParent(transform);
	}
}
