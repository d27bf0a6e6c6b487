// Stand-in for the ironSource ads SDK (not the real SDK): an ad that could not be shown.
public class IronSourceError
{
}
