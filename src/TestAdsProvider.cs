/*
 * An IAdsProvider that reports every ad as available. When asked to show one, it logs the type and
 * at once reports the ad closed and then viewed, both with 0.
 */
using UnityEngine;

public class TestAdsProvider : IAdsProvider
{
    public void Initialize()
    {
    }

    public bool IsAdAvailable(AdType type, AdLocation location)
    {
        return true;
    }

    public void ShowAdvertising(AdType type, AdLocation location)
    {
        Debug.Log("ShowAdvertising " + type);
        MonoSingleton<GameController>.Instance.Ads.OnAdClosed(0);
        MonoSingleton<GameController>.Instance.Ads.OnAdViewed(0);
    }

    public void Unitialize()
    {
    }

    public void OnApplicationPause(bool isPaused)
    {
    }
}
