/// <summary>
/// Where a purchase, ad or customization was started from, for analytics.
/// </summary>
public struct SourceParameters
{
    public string sourceTypeId;
    public string sourceId;
    public string itemId;
}
