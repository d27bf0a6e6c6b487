using UnityEngine;

/// <summary>
/// Attribution analytics: the app's start, levels achieved and purchases, logged as they are sent.
/// </summary>
public class AppsFlyerAnalytics : MonoBehaviour
{
    private bool _started;

    public void StartAppsFlyer()
    {
        _started = true;
        Debug.Log("[AppsFlyer] start");
    }

    public void TrackLevelAchieved(int levelId)
    {
        TrackEvent("af_level_achieved", levelId.ToString());
    }

    public void TrackPurchase(UnityEngine.Purchasing.Product product)
    {
        TrackEvent("af_purchase", product.definition.id);
    }

    private void TrackEvent(string eventName, string value)
    {
        if (_started)
        {
            Debug.Log(string.Format("[AppsFlyer] {0}: {1}", eventName, value));
        }
    }
}
