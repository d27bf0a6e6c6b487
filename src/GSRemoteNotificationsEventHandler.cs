/// <summary>
/// Handles push notification events: a push's reward token goes to the push rewards, the device's
/// push token and its errors go to analytics.
/// </summary>
public class GSRemoteNotificationsEventHandler : IRemoteNotificationsEventHandler
{
    public void OnPNReceived(string rewardToken)
    {
        if (!string.IsNullOrEmpty(rewardToken) && MonoSingleton<GameController>.HasInstance && MonoSingleton<GameController>.Instance.PN != null)
        {
            MonoSingleton<GameController>.Instance.PN.ReadRewardTokens();
        }
    }

    public void OnPNTokenReceived(string pushToken)
    {
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackPNToken(pushToken);
        }
    }

    public void OnPNTokenError(string error)
    {
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackPNTokenError(error);
        }
    }
}
