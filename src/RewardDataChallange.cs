using System;
using System.Collections.Generic;

/// <summary>
/// The rewards, one picked by weight, for completing the given number of a daily challenge's levels.
/// </summary>
[Serializable]
public class RewardDataChallange
{
    public int levelCount;
    public List<ChallengeRewardData> rewards;
}
