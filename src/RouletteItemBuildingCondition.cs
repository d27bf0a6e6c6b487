/*
 * Passes when Locations has a building named by the condition value.
 */
using System;

[Serializable]
public class RouletteItemBuildingCondition : RouletteItemCondition
{
	protected override bool CheckCondition()
	{
		var building = GameController.Instance.Locations.GetBuildingByName(_conditionValue);
		return building != null;
	}
}
