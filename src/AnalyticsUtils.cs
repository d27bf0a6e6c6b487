/*
 * Maps game state to the fixed strings used as analytics labels: the current level source, a shop
 * category and a quest type. GetQuestType returns null for quests it cannot classify, and
 * QuestCompletedAction skips tracking when it gets null.
 */
using System.Linq;
using Assets.Scripts.Quests;

public static class AnalyticsUtils
{
	/// <summary>
	/// Outside "Match3Scene" the answer is always "main_scene". Inside it, the match-3 type picks
	/// the label, and any type other than Infinity or FUE falls back to "main_level".
	/// </summary>
	public static string GetLevelSourceTypeId()
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "Match3Scene")
		{
			switch (Match3Engine.LevelLoadController.Match3Type)
			{
			case Match3Engine.Match3Type.Infinity:
				return "infinite";
			case Match3Engine.Match3Type.FUE:
				return "fue";
			default:
				return "main_level";
			}
		}
		return "main_scene";
	}

	public static string GetChallengeId()
	{
		return null;
	}

	/// <summary>
	/// Pets and pet skins share "animal", and buildings and building skins share "decor". Any other
	/// type gives "default".
	/// </summary>
	public static string GetCategoryString(ShopElementType elementType)
	{
		switch (elementType)
		{
		case ShopElementType.Pet:
		case ShopElementType.PetSkin:
			return "animal";
		case ShopElementType.CharacterSkin:
			return "skin";
		case ShopElementType.Building:
		case ShopElementType.BuildingSkin:
			return "decor";
		default:
			return "default";
		}
	}

	/// <summary>
	/// The day check runs first, so a quest with both a parent day and an event pack counts as
	/// "main_quest". The pack checks look at every quest in the pack, so a single quest priced in
	/// Frendies labels the whole pack "friendies" before star prices are considered.
	/// </summary>
	public static string GetQuestType(Quest quest)
	{
		if (quest.ParentDay != null)
		{
			return "main_quest";
		}
		if (quest.ParentEventPack != null)
		{
			if (quest.ParentEventPack.EventPackQuests.Values.Any((Quest x) => x.Frendies > 0))
			{
				return "friendies";
			}
			if (quest.ParentEventPack.EventPackQuests.Values.Any((Quest x) => x.PriceStars > 0))
			{
				return "side_quest";
			}
		}
		return null;
	}
}
