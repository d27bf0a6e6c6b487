/// <summary>
/// The game server's login reply: the player's id and token, the linked session if any, and the
/// player's A/B test groups.
/// </summary>
public class LoginResponseDTO
{
    public string id;
    public string token;
    public string session;
    public string[] ab;
}
