/// <summary>
/// Resolver for the map: auto-merge keeping local saves whenever the friends platform is logged
/// out.
/// </summary>
public class OnMapResolverBehaviour : BaseResolverBehaviour
{
    public override bool IsMismatchBehaviour()
    {
        return false;
    }

    public override AutoMergeBehaviour GetAutoMergeBehaviour()
    {
        return AutoMergeBehaviour.KeepLocalSaves;
    }

    public override string GetDebugName()
    {
        return "OnMap";
    }

}
