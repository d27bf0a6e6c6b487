/// <summary>
/// A POST to the game server: its path, the data sent as JSON and the callback of the typed reply.
/// </summary>
public class GameServerPostRequest<TPostData, TResponse>
{
    public string path;
    public TPostData postData;
    public GameServerDataCallback<TResponse> callback;
}
