/*
 * Wraps ironSource rewarded video as an IAdsProvider asset. Initialize attaches handlers to the
 * static IronSourceEvents events, creates a GameObject carrying an IronSourceEvents component,
 * configures the SDK and initializes it for the rewarded video unit only. A flag stops repeat
 * calls until Unitialize clears it and detaches the handlers. SDK callbacks then drive the game's
 * Ads controller with the serialized _providerType: a reward reports a view, a close reports a
 * close and refreshes ads, availability changes refresh ads, and show failures report a failure.
 * Pause changes are forwarded to the SDK.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IronSourceAdsProvider", menuName = "Ads/IronSourceAdsProvider")]
public class IronSourceAdsProvider : ScriptableObject, IAdsProvider
{
    /// <summary>
    /// Prevents a double subscription to the static events, which would make each callback run
    /// twice.
    /// </summary>
    private bool _initialized;
    [SerializeField]
    private string _ironSourceIOSAppKey;
    [SerializeField]
    private string _ironSourceAndroidAppKey;
    [SerializeField]
    private int _providerType;

    private string IronSourceAppKey
    {
	    get { return _ironSourceAndroidAppKey; }
    }
    
    #region SDK actions subscribing

    private void SubscribeToSdkEvents()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnVideoRewardedVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnVideoRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnVideoRewardedVideoAdClosed;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent += OnVideoStart;
        IronSourceEvents.onRewardedVideoAdEndedEvent += OnVideoEnd;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnVideoFailed;
    }
    
    private void UnsubscribeFromSdkEvents()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnVideoRewardedVideoAdOpened;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnVideoRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnVideoRewardedVideoAdClosed;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= OnVideoStart;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= OnVideoEnd;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnVideoFailed;
    }

    private void OnVideoRewardedVideoAdOpened()
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("SUPERSONIC::OnVideoRewardedVideoAdOpened");
	    }
    }
    
    private void OnVideoRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    // With DebugMode on, logs the placement's name, reward amount and reward name.
		    Debug.Log("SUPERSONIC::OnVideoRewardedVideoAdRewarded " + placement.getPlacementName() + " " +
		              placement.getRewardAmount() + " " + placement.getRewardName());
	    }
	    MonoSingleton<GameController>.Instance.Ads.OnAdViewed(_providerType);
    }
    
    private void OnVideoRewardedVideoAdClosed()
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("SUPERSONIC::OnVideoRewardedVideoAdClosed");
	    }
	    MonoSingleton<GameController>.Instance.Ads.OnAdClosed(_providerType);
	    MonoSingleton<GameController>.Instance.Ads.UpdateAds();
    }
    
    /// <summary>
    /// The availability flag is only logged; UpdateAds runs whether it is true or false.
    /// </summary>
    private void OnVideoAvailabilityChanged(bool available)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
	      	Debug.Log("SUPERSONIC::OnVideoAvailabilityChanged " + available);    
	    }
	    MonoSingleton<GameController>.Instance.Ads.UpdateAds();
    }
    
    private void OnVideoStart()
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("SUPERSONIC::OnVideoStart");
	    }
    }
    
    private void OnVideoEnd()
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("SUPERSONIC::OnVideoEnd");
	    }
    }
    
    private void OnVideoFailed(IronSourceError obj)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("SUPERSONIC::OnVideoFailed");
	    }
	    MonoSingleton<GameController>.Instance.Ads.OnAdFailed(_providerType);
    }
    #endregion
    
    #region Common methods

    public void Initialize()
    {
        if (_initialized)
        {
            return;
        }
        
        _initialized = true;
        SubscribeToSdkEvents();
        // This object hosts the IronSourceEvents component. It is created after the handlers are
        // attached and is not kept in a field.
        var go = new GameObject();
        go.AddComponent<IronSourceEvents>();
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
	        Debug.Log("Supersonic.Agent.start");
        }
        
        // in order to use adapter debug,  please call the setAdaptersDebug API before init.
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
	        IronSource.Agent.setAdaptersDebug(true);
        }

        // enable the ironSource client side callbacks.
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
	        Debug.Log("Supersonic.Agent.getAdvertiserId : " + IronSource.Agent.getAdvertiserId());
        }
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
	        // In DebugMode, the SDK's integration check runs before init.
	        IronSource.Agent.validateIntegration();
        }
        
        // The device identifier is used only in the debug log below and is not passed to the SDK.
        var adIdentifier = SystemInfo.deviceUniqueIdentifier;
        
        var appKey = IronSourceAppKey;
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
	        Debug.Log("Try to initialize supersonic rewarded video: " + adIdentifier + " " + appKey);
        }
        
        // Only the rewarded video unit is initialized, so IsAdAvailable and ShowAdvertising deal
        // solely with rewarded video, whatever AdType is requested.
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
        IronSource.Agent.shouldTrackNetworkState(true);
    }

    public bool IsAdAvailable(AdType type, AdLocation location)
    {
        // Type and location are ignored; only the SDK's rewarded video availability decides.
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public void ShowAdvertising(AdType type, AdLocation location)
    {
	    // This availability log is written even when DebugMode is off.
	    Debug.Log("Is ad available "+ IronSource.Agent.isRewardedVideoAvailable());
        IronSource.Agent.showRewardedVideo();
    }

    public void Unitialize()
    {
        // Clearing the flag lets Initialize run its full setup again, including creating another
        // IronSourceEvents object.
        _initialized = false;
        UnsubscribeFromSdkEvents();
    }
    #endregion

	public void OnApplicationPause(bool isPaused)
	{
		// Lets the SDK react to the app pausing and resuming; AdsProviderSelector calls this for
		// each of its providers.
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
