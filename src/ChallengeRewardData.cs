/*
 * Serializable, inspector-edited description of one challenge reward, which also serves as a
 * weighted entry with chanceToWin as its weight. GetRequirement builds a reward of amount 1 from
 * type, reqName and additionalName.
 */
using System;
using UnityEngine;

[Serializable]
public struct ChallengeRewardData : IWeightObject
{
	[Tooltip("Тип награды")]
	public RewardType type;

	[Tooltip("Количество награды")]
	public int amount;

	[Tooltip("Идентификатор сундучков")]
	public string itemId;

	[Tooltip("Иконка награды")]
	public string iconName;

	/// <summary>
	/// Range only limits the inspector slider to 0–100; the int is returned as a float by Weight.
	/// </summary>
	[Range(0f, 100f)]
	[Tooltip("Шанс получения данной награды")]
	public int chanceToWin;

	[Tooltip("Имя квеста для проигрывания кат сцены")]
	public string questToPlay;

	[Tooltip("Проверка на наличие объекта (животного, здания, платья и тд.)")]
	public string reqName;

	[Tooltip("Проверка на наличие объекта (животного, здания, платья и тд.)")]
	public string additionalName;

	public float Weight
	{
		get { return chanceToWin; }
	}

	public BaseReward GetRequirement()
	{
		return BaseReward.CreateRewardByType(type, 1, reqName, additionalName);
	}
}
