/*
 * Passes when the named building exists and is in _state.
 */
using System;
using UnityEngine;

[Serializable]
public class RouletteItemBuildingProgressCondition : RouletteItemCondition
{
	[SerializeField]
	private Building.State _state;

	[SerializeField]
	private string _skin;

	protected override bool CheckCondition()
	{
		var building = GameController.Instance.Locations.GetBuildingByName(_conditionValue);
		if (building == null)
			return false;
		if (building.CurrentState != _state)
			return false;
		// A null or empty _skin skips the skin comparison, so any skin matches.
		if (!string.IsNullOrEmpty(_skin) && building.CurrentSkin != _skin)
			return false;
		return true;
	}
}
