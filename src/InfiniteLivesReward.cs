/*
 * A reward whose amount is a number of minutes of infinite lives, shown in the UI as a localized
 * hours-and-minutes text.
 */
using System;
using UnityEngine;

public class InfiniteLivesReward : BaseReward
{
	public InfiniteLivesReward(int minutes) : base(minutes, RewardType.InfiniteLives)
	{

	}

	public override string GetUIPrefabName()
	{
		return "InfiniteLives";
	}

	public override void ReceiveReward(RecieveRewardData recieveData = default(RecieveRewardData))
	{
		// Passes the minute amount and 60 to the controller.
		GameController.Instance.AddHoursNotLoseHearts(GetAmount(), 60);
	}

	public override string GetUIText()
	{
		// Worked cases: 45 gives 0 hours and the minutes-only text with 45; 90 gives 1 hour 30
		// minutes and the hours text with (1, 30); 120 gives 2 hours and 0 minutes and so the
		// hours-only text with 2.
		TimeSpan t = new TimeSpan(0, GetAmount(), 0);
		int hours = Mathf.FloorToInt((float)t.TotalHours);
		if (hours == 0)
		{
			return string.Format(Language.Get("TimerFormat.MinutesOnly", "Common"), t.Minutes);
		}
		else if (t.Minutes > 0)
		{
			return string.Format(Language.Get("TimerFormat.Hours", "Common"), hours, t.Minutes);
		}
		return string.Format(Language.Get("TimerFormat.HoursOnly", "Common"), hours);
	}

    public override void DoPostAction()
    {
		GameController.Instance.FUE.TryShowFUEConditionsByName("infinite_lives", false, new InfiniteLivesFUEParams
        {
            Minutes = _amount
        });
    }

    public override string GetAnalyticsName()
    {
        return "infinite_lives";
    }

	public override string GetFullAnalyticsName()
	{
		// For an amount of 90 this gives "infinite_lives_90m".
		return GetAnalyticsName() + "_" + _amount + "m";
	}
}
