/*
 * Reward pack asset that picks one group of rewards at random, weighted by each group's weight,
 * and builds new rewards for that group only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "WeightedRewardPack")]
public class WeightedRewardPack : BaseRewardPack
{
	[SerializeField]
	private WeightedRewardsData[] _elements;

	public override IEnumerable<BaseReward> GetRewards()
	{
		var sumWeights = _elements.Sum(x=>x.weight);
		// Integer Random.Range excludes the sum, so weights 3 and 1 give rnd 0 to 3: values 0 to 2
		// pick the first group and 3 picks the second.
		var rnd = Random.Range(0, sumWeights);
		var sumWeightsNow = 0;
		
		for( int i = 0; i < _elements.Length; i++ )
		{
			var packOfRewards = _elements[i];

			sumWeightsNow += packOfRewards.weight;
			if( rnd < sumWeightsNow ) //нужная пачка!
			{
				var result = new List<BaseReward>(packOfRewards.rewardsData.Count);
				for( int j = 0; j < packOfRewards.rewardsData.Count; j++ )
				{
					result.Add( BaseReward.CreateRewardByRewardData(packOfRewards.rewardsData[j]) );
				}

				return result;
			}
		}
        // Reached when no group is picked, such as when there are no elements or all weights are
        // zero.
        return null;
    }
    
}

[System.Serializable]
public class WeightedRewardsData
{
    public int weight;

    public List<RewardData> rewardsData;
}
