// Stand-in for the ironSource ads SDK (not the real SDK): after init a rewarded video is always ready;
// showing it raises opened, started, ended, rewarded and closed through IronSourceEvents at once.
using System;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    private bool _initialized;

    public void setAdaptersDebug(bool enabled)
    {
    }

    public string getAdvertiserId()
    {
        return string.Empty;
    }

    public void validateIntegration()
    {
        Debug.Log("[IronSource] validateIntegration: stand-in SDK");
    }

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("[IronSource] init " + appKey + " " + string.Join(",", adUnits));
        _initialized = true;
        IronSourceEvents.RaiseAvailabilityChanged(true);
    }

    public void shouldTrackNetworkState(bool track)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return _initialized;
    }

    public void showRewardedVideo()
    {
        if (_initialized) IronSourceEvents.RaiseRewardedVideoShown(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
        else IronSourceEvents.RaiseShowFailed(new IronSourceError());
    }

    public void onApplicationPause(bool isPaused)
    {
    }
}
