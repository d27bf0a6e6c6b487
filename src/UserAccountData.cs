/*
 * Snapshot of the player's linked account ids, filled from the Facebook and social services login
 * state when built or refreshed; IsChanged compares two snapshots.
 */
using Facebook.Unity;

public class UserAccountData
{
    public string FBUserId { get; private set; }
    public string FBToken { get; private set; }
    public string GooglePlayId { get; private set; }
    public string GameCenterId { get; private set; }

    public UserAccountData()
    {
        UpdateServicesData();
    }

    public void UpdateServicesData()
    {
        // Each id is null while its service is not logged in.
        FBUserId = SocialController.Instance.FriendsPlatform.IsLoggedIn() ? AccessToken.CurrentAccessToken.UserId : null;
        FBToken = SocialController.Instance.FriendsPlatform.IsLoggedIn() ? AccessToken.CurrentAccessToken.TokenString : null;
        GooglePlayId = SocialServices.SocialServicesPlatform.IsAuthenticated() ? SocialServices.SocialServicesPlatform.GetLocalUserId() : null;
    }

    public bool IsChanged(UserAccountData other)
    {
        // Only the ids are compared, so a new Facebook token alone is not a change; other must not
        // be null.
        return FBUserId != other.FBUserId || GooglePlayId != other.GooglePlayId || GameCenterId != other.GameCenterId;
    }
}
