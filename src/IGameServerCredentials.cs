/// <summary>
/// Checks authorization and builds its string per GameServerAuthType.
/// </summary>
public interface IGameServerCredentials
{
    bool IsAuthorized(GameServerAuthType authType);
    string GetAuthorizationString(GameServerAuthType authType);
}
