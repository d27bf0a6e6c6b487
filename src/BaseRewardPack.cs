/*
 * Asset base whose subclasses supply the rewards that a quest grants.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseRewardPack : ScriptableObject
{
	public abstract IEnumerable<BaseReward> GetRewards();
}
