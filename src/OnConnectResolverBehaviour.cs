/// <summary>
/// Resolver used when the internet becomes available. Being a mismatch behaviour, it never requires
/// auto-merge, and it keeps local saves.
/// </summary>
public class OnConnectResolverBehaviour : BaseResolverBehaviour
{
    public override bool IsMismatchBehaviour()
    {
        return true;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.KeepLocalSaves;
    }

    public override ResolveStatus GetResolvingStatus()
    {
        return ResolveStatus.ResolvingSavesOnInternetBecameAvailable;
    }

    public override string GetDebugName()
    {
        return "OnInternetBecameAvailable";
    }
}
