/*
 * Holds an ordered list of rewards, built from JSON, old or new reward data, or an existing list.
 * It applies operations across all of them: granting, post actions, coin totals, typed lookups and
 * comma-joined analytics names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;


public class RewardsList
{
	public List<BaseReward> Rewards;


	public RewardsList(SimpleJSON.JSONArray rewardsJSON, string fieldName = "id")
	{
		Rewards = new List<BaseReward> ();
		for (int i = 0; i < rewardsJSON.Count; i++) {
			// The type name is read from fieldName and parsed without regard to case; Enum.Parse
			// throws on a name that is not a RewardType member.
			RewardType rewardType = (RewardType)Enum.Parse (typeof(RewardType), rewardsJSON [i] [fieldName], true);
			int amount = rewardsJSON [i] ["amount"].AsInt;
			string itemId = rewardsJSON [i] ["itemId"];
			BaseReward reward = BaseReward.CreateRewardByRewardData (new RewardData { type = rewardType, amount = amount, itemId = itemId });
			Rewards.Add (reward);
		}
	}

	public RewardsList(IEnumerable<RewardDataOldFormat> list)
	{
		Rewards = list.Select (x => BaseReward.CreateRewardByRewardData (x.ToNewFormat ())).ToList ();
	}

	public RewardsList(IEnumerable<RewardData> list)
	{
		Rewards = list.Select (BaseReward.CreateRewardByRewardData).ToList ();
	}

	public RewardsList(List<BaseReward> list)
	{
		// Keeps the caller's list object itself, so later changes made through either reference
		// are shared.
		Rewards = list;
	}


	public void ReceiveAllRewards(RewardSourceType type = RewardSourceType.Default)
	{
		// Each reward is granted with dontRefreshUI set, which leaves the UI refresh to the
		// caller.
		Rewards.ForEach (x => x.ReceiveReward (new RecieveRewardData{ dontRefreshUI = true, type = type }));
	}


	public void ReceiveAllRewards(string sourceTypeId, RewardSourceType type = RewardSourceType.Default)
	{
		Rewards.ForEach (x => x.ReceiveReward (new RecieveRewardData{ dontRefreshUI = true, type = type, sourceTypeId = sourceTypeId }));
	}


	public int GetReceivedCoinsValue()
	{
		if (Rewards.Count <= 0)
			return 0;
		return Rewards.Sum (x => x.GetReceivedCoinsValue ());
	}

	public void InvokeAllPostActions()
	{
		Rewards.ForEach (x => x.DoPostAction ());
	}


	public CoinsReward GetCoinsReward()
	{
		return Rewards.FirstOrDefault(x => x is CoinsReward) as CoinsReward;
	}

	/// <summary>
	/// Only the first CoinsReward counts here, whereas GetTotalCoinsValue sums every reward's coin
	/// value.
	/// </summary>
	public int GetCoinsValue()
	{
		var coinsReward = GetCoinsReward ();
		return coinsReward == null ? 0 : coinsReward.GetAmount ();
	}


	public int GetTotalCoinsValue()
	{
		return Rewards.Sum (x => x.GetCoinsValue ());
	}


	public T GetRewardByType<T>() where T : BaseReward
	{
		return Rewards.FirstOrDefault (x => x is T) as T;
	}

	public string GetFullAnalyticsName()
	{
		var sb = new StringBuilder ();
		// Separators go only between entries: three rewards give a,b,c, and an empty list gives an
		// empty string.
		for (var i = 0; i < Rewards.Count; i++) {
			sb.Append (Rewards [i].GetFullAnalyticsName ());
			if (i < Rewards.Count - 1)
				sb.Append (',');
		}
		return sb.ToString ();
	}

	public string GetAnalyticsName()
	{
		var sb = new StringBuilder ();
		for (var i = 0; i < Rewards.Count; i++) {
			sb.Append (Rewards [i].GetAnalyticsName ());
			if (i < Rewards.Count - 1)
				sb.Append (',');
		}
		return sb.ToString ();
	}
}
