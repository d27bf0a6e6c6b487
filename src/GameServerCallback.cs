/// <summary>
/// Callback taking an untyped GameServerResponse, paired with GameServerDataCallback for typed
/// data.
/// </summary>
public delegate void GameServerCallback(GameServerResponse response);
