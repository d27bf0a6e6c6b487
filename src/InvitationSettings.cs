/*
 * Describes one invitation campaign read from server JSON and decides whether it can run and what
 * it pays. CreateByJson fills the id, optional start and end times, frequency, level and reward
 * tiers. IsAvailable then checks date, level and daily limit in that order and stops at the first
 * failure. GetRewardList picks the tier for a given friend count, and the level and limit checks
 * read player data from StorageController.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Core;
using SimpleJSON;

public class InvitationSettings
{
	private const string DATE_STRING_FORMAT = "yyyy-MM-dd HH:mm";
	private static CultureInfo _enUS = new CultureInfo("en-US");

	public string Id { get; private set; }

	public int StartTime { get; private set; }
	public int EndTime { get; private set; }
	public int Frequency { get; private set; }
	public int Level { get; private set; }

	public List<InvitationRewardList> Rewards { get; private set; }

	public static InvitationSettings CreateByJson(JSONNode json)
	{
		var result = new InvitationSettings();

		result.Id = json["id"];

		DateTime dt;
		// Start and end must match DATE_STRING_FORMAT exactly under en-US. A missing or unparsable
		// value leaves that time at 0, and a parsed one is stored as Unix time.
		if (json["start"] != null && DateTime.TryParseExact(json["start"], DATE_STRING_FORMAT, _enUS, DateTimeStyles.None, out dt))
			result.StartTime = DateTimeUtils.DateTimeToUnixTime(dt);
		if (json["end"] != null && DateTime.TryParseExact(json["end"], DATE_STRING_FORMAT, _enUS, DateTimeStyles.None, out dt))
			result.EndTime = DateTimeUtils.DateTimeToUnixTime(dt);

		result.Frequency = json["frequency"].AsInt;
		result.Level = json["level"].AsInt;

		result.Rewards = new List<InvitationRewardList>();
		// Each rewards entry becomes one tier, built from its users count and its list array.
		for (var i = 0; i < json["rewards"].Count; i++)
		{
			var users = json["rewards"][i]["users"].AsInt;
			var rewards = new RewardsList(json["rewards"][i]["list"].AsArray, "reward");
			result.Rewards.Add(new InvitationRewardList(users, rewards));
		}

		return result;
	}

	public bool IsAvailable()
	{
		if (!CheckDate())
		{
			return false;
		}

		if (!CheckLevel())
		{
			return false;
		}

		if (!CheckDailyLimit())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns the tier with the largest Users value not above friendsAmount: with tiers 1, 3 and 5
	/// and 4 friends, tier 3 wins. Tiers with Users of 0 or less never qualify, and null is
	/// returned when no tier does.
	/// </summary>
	public RewardsList GetRewardList(int friendsAmount)
	{
		InvitationRewardList selectedReward = null;
		int maxAmount = 0;
		foreach (var invitationRewardList in Rewards)
		{
			if (invitationRewardList.Users > maxAmount && friendsAmount >= invitationRewardList.Users)
			{
				maxAmount = invitationRewardList.Users;
				selectedReward = invitationRewardList;
			}
		}
		
		return selectedReward == null ? null : selectedReward.RewardsList;
	}

	private bool CheckDate()
	{
		return (StartTime > 0 || StartTime >= DateTimeUtils.GetCurrentTime())
			&& (EndTime > 0 || EndTime <= DateTimeUtils.GetCurrentTime());
	}

	/// <summary>
	/// A Level of 0 or less means there is no level requirement.
	/// </summary>
	private bool CheckLevel()
	{
		return Level <= 0 || MonoSingleton<StorageController>.Instance.Progress.Match3Level >= Level;
	}

	/// <summary>
	/// A Frequency of 0 turns the limit off. Otherwise the campaign stays available while the day
	/// count from InvitationHistory is below Frequency.
	/// </summary>
	private bool CheckDailyLimit()
	{
		if (Frequency == 0) return true;
		
		var actualRewardDayCount = MonoSingleton<StorageController>.Instance.InvitationHistory.GetActualRewardDayCount();
		
		return actualRewardDayCount < Frequency;
	}
	
}
