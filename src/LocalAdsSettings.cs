/*
 * Two IAdsSettings sources that hand AdUnits to a callback. One converts a serialized LocalAdUnit
 * array and always reports success. The other asks the server, builds units from the JSON data
 * array and reports failure when the request fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalAdsSettings", menuName = "Scriptable Objects/Ads/Local Ads Settings")]
public class LocalAdsSettings : ScriptableObject, IAdsSettings
{
    [SerializeField]
    private LocalAdUnit[] _localUnits;
    
    public void LoadAdUnits(Action<LoadAdUnitsResult> callback)
	  {
			// Select is lazy, so units are built only when the consumer enumerates them, and again
			// on each further enumeration.
			var units = this._localUnits.Select(AdUnit.CreateAdUnitByLocal);
		  
			callback(new LoadAdUnitsResult() {success = true, units = units, });
	  }
}

public class ServerAdsSettings : IAdsSettings
{
	public void LoadAdUnits(Action<LoadAdUnitsResult> callback)
    {
        MonoSingleton<Assets.Scripts.Server.Server>.Instance.GetAdvertising((x, y) =>
        {
            OnGotAdvertising(x, y, callback);
        });
    }
    
    private void OnGotAdvertising(bool success, string resp, Action<LoadAdUnitsResult> callback)
    {
        if (success)
        {
            callback(new LoadAdUnitsResult{success = true, units = GetUnitsByJSON(resp)});
        }
        else
        {
            callback(new LoadAdUnitsResult{success = false});
        }
    }
    
    private IEnumerable<AdUnit> GetUnitsByJSON(string jsonString)
    {
        // As an iterator, this parses nothing until the result is enumerated, so malformed JSON
        // surfaces there rather than in OnGotAdvertising. Entries that CreateAdUnitByJSON returns
        // as null are skipped.
        var unitsJSON = SimpleJSON.JSONNode.Parse(jsonString)["data"] as SimpleJSON.JSONArray;
        
        for (int i = 0; i < unitsJSON.Count; i++)
        {
	        var adUnit = AdUnit.CreateAdUnitByJSON(unitsJSON[i]);

	        if (adUnit != null)
	        {
		        yield return adUnit;
	        }
        }
    }
}
