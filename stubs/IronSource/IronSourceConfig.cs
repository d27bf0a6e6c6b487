// Stand-in for the ironSource ads SDK (not the real SDK): SDK settings.
public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();

    public void setClientSideCallbacks(bool enabled)
    {
    }
}
