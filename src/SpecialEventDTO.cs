/// <summary>
/// A special event's dates as the game server lists them.
/// </summary>
public class SpecialEventDTO
{
    public string id;
    public string start;
    public string end;
}
