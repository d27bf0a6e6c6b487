/// <summary>
/// Four server authorization schemes; Device is zero, so the default.
/// </summary>
public enum GameServerAuthType
{
    Device, Facebook, Bearer, Session
}
