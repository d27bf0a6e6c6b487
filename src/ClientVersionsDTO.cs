/// <summary>
/// The client's platform and versions, as the game server's push rewards request takes them.
/// </summary>
public class ClientVersionsDTO
{
    public string platform;
    public int gameversion;
    public int version;
}
