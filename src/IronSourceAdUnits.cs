/// <summary>
/// Exposes the fixed ad unit type strings for rewarded video, interstitial, offerwall and banner as
/// read-only properties.
/// </summary>
public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
    public static string OFFERWALL { get { return "offerwall"; } }
    public static string BANNER { get { return "banner"; } }
}
