/*
 * Asset that supplies ad configuration: the local settings when assigned, otherwise a new
 * ServerAdsSettings. It also supplies the provider object cast to IAdsProvider, which yields null
 * for any other type. LoadAdUnitsResult carries a load's success flag and its units.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsSettings : ScriptableObject
{
	[SerializeField]
	private LocalAdsSettings _localSettings;

	[SerializeField]
	private bool _isTimerEnabled;

	[Validate(typeof(IAdsProvider))]
	[SerializeField]
	private ScriptableObject _adsProvider;

	public bool IsTimerEnabled {
		get {
			return _isTimerEnabled;
		}
	}

	public IAdsSettings GetIAdsSettings()
	{
		if (_localSettings == null) {
			return new ServerAdsSettings();
		}

		return _localSettings;
	}

	public IAdsProvider GetAdsProvider()
	{
		return _adsProvider as IAdsProvider;
	}
}

public class LoadAdUnitsResult
{
	public bool success;
	public IEnumerable<AdUnit> units;
}
