/// <summary>
/// Callback taking a GameServerResponse&lt;T&gt;, the typed counterpart of GameServerCallback.
/// </summary>
public delegate void GameServerDataCallback<T>(GameServerResponse<T> response);
