/// <summary>
/// Callbacks for a reward token, a push token, or a token error.
/// </summary>
public interface IRemoteNotificationsEventHandler
{
    void OnPNReceived(string rewardToken);
    void OnPNTokenReceived(string pushToken);
    void OnPNTokenError(string error);
}
