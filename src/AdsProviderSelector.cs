/*
 * Routes ad requests to one of several provider assets while itself implementing IAdsProvider, so
 * it can stand where a single provider would. Lifecycle calls go to every provider in array order.
 * A provider is a candidate only if it reports an ad ready and lists a weight for the requested
 * location.
 */
using System;
using System.Linq;
using Assets.Scripts.Core;
using UnityEngine;

[CreateAssetMenu(fileName = "AdsProviderSelector", menuName = "Ads/AdsProviderSelector")]
public class AdsProviderSelector : ScriptableObject, IAdsProvider
{
    [SerializeField]
    private  Provider[] _providers;

    private IAdsProvider CurrentAdsProvider { get; set; }
    
    public void Initialize()
    {
        for (int i = 0; i < _providers.Length; i++)
        {
            _providers[i].ThisProvider.Initialize();
        }
    }

    public bool IsAdAvailable(AdType type, AdLocation location)
    {
        // Uses the same filter as ShowAdvertising, so true means a show call made now would find
        // at least one candidate.
        return _providers.Any(x => x.ThisProvider.IsAdAvailable(type, location) && x.weights.Any(y => y.location == location));
    }
    
    public void OnApplicationPause(bool isPaused)
    {
        for (int i = 0; i < _providers.Length; i++)
        {
            _providers[i].ThisProvider.OnApplicationPause(isPaused);
        }
    }

    public void ShowAdvertising(AdType type, AdLocation location)
    {
        var acceptableProviders = _providers.Where(x => x.ThisProvider.IsAdAvailable(type, location) && x.weights.Any(y => y.location == location)).ToList();
	    
        if (acceptableProviders.Count == 0)
        {
            return;
        }
	    
        // The roll is the stored ad-view count modulo the candidates' summed weights, so
        // successive views rotate through providers in proportion to weight. With weights 3 and 1,
        // counts 4 to 7 give rolls 0 to 3, which picks the first provider three times and the
        // second once.
        int roll = MonoSingleton<StorageController>.Instance.Progress.AdsViews % acceptableProviders.Sum(x => x.weights.First(y => y.location == location).weight);
	    
        int threshold = 0;

        for (int i = 0; i < acceptableProviders.Count; i++)
        {
            threshold += acceptableProviders[i].weights.First(y => y.location == location).weight;

            if (roll < threshold)
            {
                acceptableProviders[i].ThisProvider.ShowAdvertising(type, location);
                
                return;
            }
        }
    }

    public void Unitialize()
    {
        for (int i = 0; i < _providers.Length; i++)
        {
            _providers[i].ThisProvider.Unitialize();
        }
    }
}

[Serializable]
public struct Provider
{
    [Validate(typeof(IAdsProvider))]
    public ScriptableObject so;
    public ProviderWeight[] weights;

    public IAdsProvider ThisProvider
    {
        get { return so as IAdsProvider; }
    }
}

public class ValidateAttribute : PropertyAttribute
{
    public Type ValidType;

    public ValidateAttribute(Type type)
    {
        this.ValidType = type;
    }
}
