/// <summary>
/// Banner positions valued 1 and 2; no member is zero.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1, 
    BOTTOM = 2
}
