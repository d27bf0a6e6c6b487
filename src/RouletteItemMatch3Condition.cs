/*
 * Passes when the default match-3 level is at least the level stored in the condition value.
 */
using Match3Engine;
using System;

[Serializable]
public class RouletteItemMatch3Condition : RouletteItemCondition
{
	protected override bool CheckCondition()
	{
		int level = 0;
		// An unparseable value leaves level at 0, so the check then passes for any non-negative
		// level.
		int.TryParse(_conditionValue, out level);
		return GameController.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Type.Default).GetMatch3Level() >= level;
	}
}
