using System;
using Assets.Scripts.Core;
using SimpleJSON;

/// <summary>
/// An ad unit's settings at one location: its reward and a cap of views within a window of
/// minutes (0 minutes is one day, a cap of 0 is no cap). Views are counted in AdsHistory.
/// </summary>
public class AdUnitLocation
{
    public AdLocation Location { get; private set; }
    public int Cap { get; private set; }
    public int Time { get; private set; }
    public BaseReward Reward { get; private set; }

    /// <summary>
    /// Seconds until the cap window passes, 0 when no window is open.
    /// </summary>
    public int TimeLeft
    {
        get
        {
            var item = GetHistory().GetItem(Location);
            return item == null ? 0 : Math.Max(0, item.GetTimeLeft(Time));
        }
    }

    public static AdUnitLocation CreateAdUnitLocatyionByJSON(AdLocation location, JSONNode json)
    {
        var unitLocation = new AdUnitLocation { Location = location, Cap = json["cap"].AsInt, Time = json["time"].AsInt };
        JSONNode reward = json["reward"];
        if (reward != null)
        {
            unitLocation.Reward = BaseReward.CreateRewardByRewardData(new RewardData
            {
                type = (RewardType)Enum.Parse(typeof(RewardType), reward["type"], true),
                amount = reward["amount"].AsInt,
                itemId = reward["itemId"]
            });
        }
        return unitLocation;
    }

    public static AdUnitLocation CreateAdUnitByLocal(AdLocation location, LocalAdUnitLocation local)
    {
        return new AdUnitLocation
        {
            Location = location,
            Cap = local.cap,
            Time = local.time,
            Reward = local.reward != null ? BaseReward.CreateRewardByRewardData(local.reward) : null
        };
    }

    public void SetReward(BaseReward reward)
    {
        Reward = reward;
    }

    public AdAvailabilityResult GetAvailabilityResult()
    {
        var history = GetHistory();
        history.RemoveExpired(Location, Time);
        var item = history.GetItem(Location);
        bool capped = Cap > 0 && item != null && item.DayViews >= Cap;
        return new AdAvailabilityResult { type = capped ? AdAvailabilityType.Waiting : AdAvailabilityType.Available };
    }

    private static AdsHistory GetHistory()
    {
        return MonoSingleton<StorageController>.Instance.AdsHistory;
    }
}
