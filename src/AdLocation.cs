public enum AdLocation
{
    Default,
    NoLives,
    LostOneLife,
    Journal
}
