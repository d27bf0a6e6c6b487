/// <summary>
/// Holds a game server account's credentials, link state, save date and AB values, and builds
/// authorization strings from them. Linking goes from NotLinked through StartLinking to Linked via
/// SetLinked, and Unlink returns it to NotLinked. Checks and strings are chosen per auth type, and
/// the Facebook type relies on the social controller's login.
/// </summary>
public class GameServerAccount : IGameServerCredentials
{
    public AccountLinkingState LinkingState { get; private set; }
    public GameServerAuthType AuthType { get; private set; }

    public string Id { get; private set; }
    public string Token { get; private set; }
    public string Session { get; private set; }
    public long SaveDate { get; set; }
    public string[] AB { get; set; }
    public SaveUploadDTO PendingSaveUpload { get; set; }
    public SaveUploadDTO DelayedSaveUpload { get; set; }



    public GameServerAccount(LoginResponseDTO loginData)
    {
        Id = loginData.id;
        Token = loginData.token;
        Session = loginData.session;
        // An account counts as linked exactly when the login response carries a non-empty session.
        LinkingState = string.IsNullOrEmpty(loginData.session) ? AccountLinkingState.NotLinked : AccountLinkingState.Linked;
        // -1 marks no known save date. IsSynchronized treats it, and 0, as not synchronized.
        SaveDate = -1;
        AB = loginData.ab;
    }

    /// <summary>
    /// Accounts built from an id and a token start unlinked, with no session or AB values.
    /// </summary>
    public GameServerAccount(string id, string token)
    {
        Id = id;
        Token = token;
        LinkingState = AccountLinkingState.NotLinked;
        SaveDate = -1;
    }


    public void StartLinking()
    {
        LinkingState = AccountLinkingState.Linking;
    }

    public void SetLinked(string session)
    {
        LinkingState = AccountLinkingState.Linked;
        Session = session;
    }

    public void SetAB(string[] ab)
    {
        AB = ab;
    }

    /// <summary>
    /// Only the state changes; the stored session stays.
    /// </summary>
    public void Unlink()
    {
        LinkingState = AccountLinkingState.NotLinked;
    }

    public bool IsSynchronized()
    {
        return SaveDate > 0;
    }

    public bool IsAuthorized(GameServerAuthType authType)
    {
        switch (authType)
        {
            case GameServerAuthType.Bearer:
                return !string.IsNullOrEmpty(Token);
            case GameServerAuthType.Facebook:
                // Facebook ignores the stored fields and depends only on the social platform's
                // login state.
                return MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn();
            case GameServerAuthType.Session:
                return !string.IsNullOrEmpty(Session);
            default:
                return false;
        }
    }

    public string GetAuthorizationString(GameServerAuthType authType)
    {
        switch (authType)
        {
            // Bearer and Session return their prefix even when the value is empty; for example,
            // token "abc" gives "Bearer abc".
            case GameServerAuthType.Bearer:
                return "Bearer " + Token;
            case GameServerAuthType.Facebook:
                if (MonoSingleton<SocialController>.Instance.FriendsPlatform.IsLoggedIn())
                {
                    return "Facebook " + Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
                }
                // When Facebook is not logged in, control falls through to return null, as it does
                // for an unhandled type.
                break;
            case GameServerAuthType.Session:
                return "Session " + Session;
        }
        return null;
    }

    /// <summary>
    /// Unlike SetLinked, this replaces the session without changing LinkingState.
    /// </summary>
    public void UpdateSessionId(string newSessionId)
    {
        Session = newSessionId;
    }
}
