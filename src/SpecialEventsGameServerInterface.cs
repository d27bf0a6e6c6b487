using System;

/// <summary>
/// The game server's list of special events for this client's versions.
/// </summary>
public class SpecialEventsGameServerInterface : BaseGameServerInterface
{
    public SpecialEventsGameServerInterface(GameServerAPI api) : base(api)
    {
    }

    public void GetSpecialEvents(Action<SpecialEventDTO[]> callback)
    {
        var request = new GameServerPostRequest<string, SpecialEventDTO[]>
        {
            path = "events.list",
            postData = "{}",
            callback = x => OnResponse(x, callback)
        };
        API.Post(request, CurrentCredentials);
    }
}
