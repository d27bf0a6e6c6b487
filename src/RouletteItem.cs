/*
 * Base for roulette prizes configured as assets. Each prize supplies its sprite and child reward,
 * is offered only when all four serialized conditions pass, and may start a quest after it is won.
 */
using UnityEngine;

public abstract class RouletteItem : ScriptableObject
{
	[HeaderAttribute("Сonditions:")]
	[SerializeField]
	private RouletteItemQuestCodition _questCondition;
	[SerializeField]
	private RouletteItemBuildingCondition _buildingCondition;
	[SerializeField]
	private RouletteItemMatch3Condition _match3Condition;
	[SerializeField]
	private RouletteItemBuildingProgressCondition _buildingProgressCondition;

	[HeaderAttribute("Quest id:")]
	[SerializeField]
	private string _questIdToStart;

	[SerializeField]
	[HeaderAttribute("Text key:")]
	private string _textKey;

	public abstract Sprite GetUIRouletteSprite();

	public string GetTextKey()
	{
		return _textKey;
	}

	public abstract BaseReward CreateChildReward();

	/// <summary>
	/// The checks short-circuit, so the later conditions are not evaluated once one fails.
	/// </summary>
	public bool CheckConditions()
	{
		return _questCondition.Check()
			&& _buildingCondition.Check()
			&& _match3Condition.Check()
			&& _buildingProgressCondition.Check();
	}

	/// <summary>
	/// Starts the configured quest only when an id is set and QuestSystem finds it; an unknown id
	/// is skipped without error.
	/// </summary>
	public virtual void DoPostAction()
	{
		if (!string.IsNullOrEmpty(_questIdToStart))
		{
			Assets.Scripts.Quests.Quest quest = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.GetQuestByName(_questIdToStart);
			if (quest != null)
			{
				quest.Start(false, true);
			}
		}
	}
}
