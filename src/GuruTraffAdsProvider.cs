/*
 * Wraps the GuruTraff SDK's rewarded video as an IAdsProvider asset. Initialize subscribes
 * handlers to the SDK's static events, initializes the SDK with the app key and caches a video for
 * the placement. From then on the SDK's callbacks drive the game's Ads controller, each call
 * tagged with the serialized _providerType. Rewards report a view, closes report a close and
 * refresh ads, cache events refresh ads, and load failures report a failure; the remaining events
 * only log in debug mode. Unitialize clears the guard and removes the handlers.
 */
using UnityEngine;
using GuruTraffSDK;

[CreateAssetMenu(fileName = "GuruTraffAdsProvider", menuName = "Ads/GuruTraffAdsProvider")]
public class GuruTraffAdsProvider : ScriptableObject, IAdsProvider
{
    /// <summary>
    /// Guards Initialize so handlers are attached only once. A second subscription to the static
    /// events would run each handler twice per event, for example reporting one rewarded view as
    /// two.
    /// </summary>
    private bool _initialized;
    [SerializeField]
    private string _androidAppKey;
    [SerializeField]
    private string _androidPlacementId;    
    [SerializeField]
    private string _iosAppKey;
    [SerializeField]
    private string _iosPlacementId;
    [SerializeField]
    private int _providerType;

    /// <summary>
    /// Both the app key and the placement id are read from the Android fields.
    /// </summary>
    private string AppKey
    {
	    get { return _androidAppKey; }
    }
    
    private string PlacementId
    {
        get { return _androidPlacementId; }
    }
    
    #region SDK actions subscribing

    private void SubscribeToSdkEvents()
    {
        GuruTraff.VideoWindowWillDisplay += OnVideoRewardedVideoAdOpened;
        GuruTraff.VideoDidCache += OnVideoAvailabilityChanged;
        GuruTraff.VideoWindowDidDisplay += OnVideoStart;
        GuruTraff.VideoDidDismiss += OnVideoEnd;
        GuruTraff.VideoWindowWillClose += OnVideoRewardedVideoAdClosed;
        GuruTraff.VideoReceiveReward += OnVideoRewardedVideoAdRewarded;
        GuruTraff.VideoDidFailToLoad += OnVideoFailed;
    }
    
    private void UnsubscribeFromSdkEvents()
    {
  	    GuruTraff.VideoWindowWillDisplay -= OnVideoRewardedVideoAdOpened;
        GuruTraff.VideoDidCache -= OnVideoAvailabilityChanged;
        GuruTraff.VideoWindowDidDisplay -= OnVideoStart;
        GuruTraff.VideoDidDismiss -= OnVideoEnd;
        GuruTraff.VideoWindowWillClose -= OnVideoRewardedVideoAdClosed;
        GuruTraff.VideoReceiveReward -= OnVideoRewardedVideoAdRewarded;
        GuruTraff.VideoDidFailToLoad -= OnVideoFailed;
    }

    private void OnVideoRewardedVideoAdOpened(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoRewardedVideoAdOpened");
	    }
    }
    
    private void OnVideoRewardedVideoAdRewarded(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoRewardedVideoAdRewarded. Success ");
	    }
	    MonoSingleton<GameController>.Instance.Ads.OnAdViewed(_providerType);
    }
    
    private void OnVideoRewardedVideoAdClosed(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoRewardedVideoAdClosed");
	    }
	    MonoSingleton<GameController>.Instance.Ads.OnAdClosed(_providerType);
	    MonoSingleton<GameController>.Instance.Ads.UpdateAds();
    }
    
    private void OnVideoAvailabilityChanged(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
	      	Debug.Log("GURU::OnVideoAvailabilityChanged ");    
	    }
	    MonoSingleton<GameController>.Instance.Ads.UpdateAds();
    }
    
    private void OnVideoStart(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoStart");
	    }
    }
    
    private void OnVideoEnd(string placementId)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoEnd");
	    }
    }
    
    private void OnVideoFailed(string placementId, AdError obj)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GURU::OnVideoFailed. Error: " + obj);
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
        GuruTraff.Initialize(AppKey);
		// Caching starts right after init; IsAdAvailable reports true only once the placement is
		// ready.
		GuruTraff.CacheVideo(PlacementId);
    }

    public bool IsAdAvailable(AdType type, AdLocation location)
    {
        // Ad type and location are ignored; only the readiness of the single placement decides.
        return GuruTraff.IsReadyVideo(PlacementId);
    }

    public void ShowAdvertising(AdType type, AdLocation location)
    {
	    if (ResourceManager.GetGeneralSettings().DebugMode)
	    {
		    Debug.Log("GuruTraff show ad");
	    }
		GuruTraff.ShowVideo(PlacementId);
    }

    public void Unitialize()
    {
        // Clearing the flag lets a later Initialize subscribe again and reinitialize the SDK.
        _initialized = false;
        UnsubscribeFromSdkEvents();
    }
    #endregion

	/// <summary>
	/// Pause changes are not forwarded to this SDK.
	/// </summary>
	public void OnApplicationPause(bool isPaused)
	{
		
	}
}
