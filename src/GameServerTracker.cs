/// <summary>
/// Reports player milestones (levels, spending, ads, invites, retention, sign-ins) to the game
/// server as named events with their values.
/// </summary>
public class GameServerTracker : BaseGameServerInterface
{
    /// <summary>
    /// The base class receives a new GameServerAPI. API and CurrentCredentials come from the base.
    /// </summary>
    public GameServerTracker() : base(new GameServerAPI())
    {
    }

    public void TrackLevelReached(int levelId)
    {
        Track("level_reached", levelId);
    }

    /// <summary>
    /// The new amount is sent as value and the old one as prev.
    /// </summary>
    public void TrackTotalMoneySpentChanged(float prevValue, float newValue)
    {
        Track("money_spent", newValue, prevValue);
    }

    public void TrackBecomeDepositor()
    {
        // Reports the same as the counted overload called with 1.
        Track("become_depositor", 1);
    }

    public void TrackBecomeDepositor(int count)
    {
        Track("become_depositor", count);
    }

    public void TrackRewardedViedoWatched(int views)
    {
        Track("rewarded_video", views);
    }

    public void TrackAllFriendsInvited()
    {
        Track("all_friends_invited", 1);
    }

    public void TrackFriendsInvite(int prevAmount, int currentAmount)
    {
        Track("friends_invited", currentAmount, prevAmount);
    }

    public void TrackDailyEventAchieved()
    {
        Track("daily_event", 1);
    }

    public void TrackMilestoneSeconds(int value)
    {
        Track("milestone_seconds", value);
    }

    public void TrackRetention(int days)
    {
        Track("retention", days);
    }

    public void TrackNewSignIn(int signInCount)
    {
        Track("sign_in", signInCount);
    }

    /// <summary>
    /// Every event goes to the one path "tracker.event" with the fields event, value and prev. prev
    /// is 0 when it is not given.
    /// </summary>
    private void Track(string eventName, double value, double prevValue = 0)
    {
        var data = new JSONObject();
        data.AddField("event", eventName);
        // Values narrow to float, so large numbers round. For example, 16777217 is sent as
        // 16777216.
        data.AddField("value", (float)value);
        data.AddField("prev", (float)prevValue);
        var request = new GameServerPostRequest<string, object>
        {
            path = "tracker.event",
            postData = data.ToString()
        };
        API.Post(request, CurrentCredentials);
    }
}
