/*
 * Passes only when the quest named by the condition value exists and has Complete status.
 */
using System;
using Assets.Scripts.Quests;

[Serializable]
public class RouletteItemQuestCodition : RouletteItemCondition
{
	protected override bool CheckCondition()
	{
		var quest = QuestSystem.Instance.GetQuestByName(_conditionValue);
		return quest != null && quest.Status == Quest.State.Complete;
	}
}
