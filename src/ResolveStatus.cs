/// <summary>
/// Kinds of save resolving: plain, on a mismatch, or when the internet returns.
/// </summary>
public enum ResolveStatus
{
    ResolvingSaves,
    ResolvingSavesOnMismatch,
    ResolvingSavesOnInternetBecameAvailable
}
