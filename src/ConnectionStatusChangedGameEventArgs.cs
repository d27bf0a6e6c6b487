/// <summary>
/// Game event payload carrying whether the connection is currently online.
/// </summary>
internal class ConnectionStatusChangedGameEventArgs : GameEventArgs
{
    public bool isOnline;
}
