/*
 * ScriptableObject asset configuring one daily challenge: its text keys, bundle and prefab names,
 * challenge map, level names and reward list. The last three strings default to empty rather than
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyChallengeSO : ScriptableObject
{
	public string bundlesName;
	public string iconName;
	public string descriptionTextKey;
	public string titleTextKey;
	public string startActionName;

	[Header("Prefabs Settings")]
	public string bgPrefabName1;
	public string bgPrefabName2;
	public string trackPrefabName;
	public string rewardPrefabName;
	public string titleBGPrefabName;
	public string tracksFolderName;
	public ChallengeMap[] map;

	[Header("Levels")]
	public string[] levels;

	[Header("Rewards")]
	public List<RewardDataChallange> rewards;

	public string completedQuestId = string.Empty;
	public string needfullBuildingId = string.Empty;
	public string match3BG = string.Empty;
}
