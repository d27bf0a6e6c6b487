/*
 * Starts the AppsFlyer SDK once and sends its standard in-app events for levels and purchases.
 */
using System.Collections.Generic;
using System.Globalization;
using AppsFlyerSDK;
using UnityEngine;

/// <summary>
/// Attribution analytics: the app's start, levels achieved and purchases, sent to AppsFlyer.
/// </summary>
public class AppsFlyerAnalytics : MonoBehaviour
{
    /// <summary>
    /// The dev key and app id are set in the inspector and passed to initSDK.
    /// </summary>
    [SerializeField] private string _devKey;
    [SerializeField] private string _appId;

    private bool _started;

    public void StartAppsFlyer()
    {
        // Later calls return here, so the SDK is initialized and started only once.
        if (_started)
        {
            return;
        }
        _started = true;
        AppsFlyer.initSDK(_devKey, _appId);
        AppsFlyer.startSDK();
    }

    public void TrackLevelAchieved(int levelId)
    {
        TrackEvent(AFInAppEvents.LEVEL_ACHIEVED, new Dictionary<string, string> { { AFInAppEvents.LEVEL, levelId.ToString() } });
    }

    public void TrackPurchase(UnityEngine.Purchasing.Product product)
    {
        // Revenue uses the invariant culture, so a price prints as 4.99 and never with a comma,
        // whatever the device locale.
        TrackEvent(AFInAppEvents.PURCHASE, new Dictionary<string, string>
        {
            { AFInAppEvents.CONTENT_ID, product.definition.id },
            { AFInAppEvents.REVENUE, product.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture) },
            { AFInAppEvents.CURRENCY, product.metadata.isoCurrencyCode }
        });
    }

    private void TrackEvent(string eventName, Dictionary<string, string> values)
    {
        // Events sent before StartAppsFlyer are dropped, not queued.
        if (_started)
        {
            AppsFlyer.sendEvent(eventName, values);
        }
    }
}
