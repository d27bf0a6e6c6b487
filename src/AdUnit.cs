/*
 * Describes one ad unit: targeting bounds on purchase history and registration age, and one
 * AdUnitLocation per enabled location holding that location's reward and its own availability
 * rule. A unit is built either from a JSON node or from a LocalAdUnit. Each enabled location sets
 * a bit in LocationFlags and adds a dictionary entry at the same time. GetAvailabilityResult
 * checks that bit, then the unit-wide bounds read from StorageController.IAPHistory, and only then
 * defers to the location. ReceiveRewardOnLocation grants the location's reward, refreshes the
 * coins display and reports the reward to analytics.
 */
using Assets.Scripts.Core;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class AdUnit
{
	public AdUnit()
	{
	}

	public string Id { get; private set; }

	public int DaysWithoutPurchaseMin { get; private set; }

	public int DaysWithoutPurchaseMax { get; private set; }

	public int WastedMoneyMin { get; private set; }

	public int WastedMoneyMax { get; private set; }

	public int LivesRequestsMin { get; private set; }

	public int LivesRequestsMax { get; private set; }

	public int MinRegistrationDays { get; private set; }

	public int MaxRegistrationDays { get; private set; }

	/// <summary>
	/// Bitmask of enabled locations; a location whose bit is clear yields NotAvailable before any
	/// other check runs.
	/// </summary>
	public AdLocation LocationFlags { get; private set; }

	private Dictionary<AdLocation, AdUnitLocation> _dict = new Dictionary<AdLocation, AdUnitLocation>();

	/// <summary>
	/// The JSON path reads no registration-day bounds, so they stay 0 and CheckRegistrationDays
	/// passes for any non-negative day count. It also enables only the Default and NoLives
	/// locations.
	/// </summary>
	public static AdUnit CreateAdUnitByJSON(JSONNode json)
	{
		string id = (string)json["id"];

		AdUnit unit = new AdUnit();
		unit.Id = id;
		unit.DaysWithoutPurchaseMin = json["dwpMin"].AsInt;
		unit.DaysWithoutPurchaseMax = json["dwpMax"].AsInt;
		unit.WastedMoneyMin = json["wastedMin"].AsInt;
		unit.WastedMoneyMax = json["wastedMax"].AsInt;
		unit.LivesRequestsMin = json["lrMin"].AsInt;
		unit.LivesRequestsMax = json["lrMax"].AsInt;

		if (json["always"] != null) {
			unit.LocationFlags |= AdLocation.Default;
			AdUnitLocation defaultAdUnitLocation = AdUnitLocation.CreateAdUnitLocatyionByJSON(AdLocation.Default, json["always"]);
			unit._dict.Add(AdLocation.Default, defaultAdUnitLocation);
		}

		if (json["lives"] != null) {
			unit.LocationFlags |= AdLocation.NoLives;
			AdUnitLocation livesAdUnitLocation = AdUnitLocation.CreateAdUnitLocatyionByJSON(AdLocation.NoLives, json["lives"]);
			// Lives locations built from JSON are given a fixed one-life refill reward here; the
			// local path sets no reward at this level.
			livesAdUnitLocation.SetReward(new OneLiveRefillReward(1));
			unit._dict.Add(AdLocation.NoLives, livesAdUnitLocation);
		}

		return unit;
	}

	public static AdUnit CreateAdUnitByLocal(LocalAdUnit local)
	{
		AdUnit unit = new AdUnit();
		unit.Id = local.id;
		unit.DaysWithoutPurchaseMin = local.daysWithoutPurchaseMin;
		unit.DaysWithoutPurchaseMax = local.daysWithoutPurchaseMax;
		unit.WastedMoneyMin = local.wastedMoneyMin;
		unit.WastedMoneyMax = local.wastedMoneyMax;
		unit.LivesRequestsMin = local.livesRequestsMin;
		unit.LivesRequestsMax = local.livesRequestsMax;
		unit.MinRegistrationDays = local.minRegistrationDays;
		unit.MaxRegistrationDays = local.maxRegistrationDays;

		if (local.isAlwaysEnabled) {
			unit.LocationFlags |= AdLocation.Default;
			AdUnitLocation defaultAdUnitLocation = AdUnitLocation.CreateAdUnitByLocal(AdLocation.Default, local.always);
			unit._dict.Add(AdLocation.Default, defaultAdUnitLocation);
		}

		if (local.isLivesEnabled) {
			unit.LocationFlags |= AdLocation.NoLives;
			AdUnitLocation livesAdUnitLocation = AdUnitLocation.CreateAdUnitByLocal(AdLocation.NoLives, local.lives);
			unit._dict.Add(AdLocation.NoLives, livesAdUnitLocation);
		}

		if (local.isLostOneLiveEnabled) {
			unit.LocationFlags |= AdLocation.LostOneLife;
			AdUnitLocation livesAdUnitLocation = AdUnitLocation.CreateAdUnitByLocal(AdLocation.LostOneLife, local.lostOneLive);
			unit._dict.Add(AdLocation.LostOneLife, livesAdUnitLocation);
		}

		if (local.isJournalEnabled) {
			unit.LocationFlags |= AdLocation.Journal;
			AdUnitLocation defaultAdUnitLocation = AdUnitLocation.CreateAdUnitByLocal(AdLocation.Journal, local.journal);
			unit._dict.Add(AdLocation.Journal, defaultAdUnitLocation);
		}

		return unit;
	}

	public AdUnitLocation GetAdUnitLocation(AdLocation location)
	{
		return _dict[location];
	}

	public bool IsAvailable(AdLocation location)
	{
		return GetAvailabilityResult(location).type == AdAvailabilityType.Available;
	}

	public bool IsWaiting(AdLocation location)
	{
		return GetAvailabilityResult(location).type == AdAvailabilityType.Waiting;
	}

	public AdAvailabilityResult GetAvailabilityResult(AdLocation location)
	{
		if ((LocationFlags & location) == 0) {
			return new AdAvailabilityResult() { type = AdAvailabilityType.NotAvailable };
		}

		if (!CheckDaysWithoutPurchase()) {
			return new AdAvailabilityResult() { type = AdAvailabilityType.NotAvailable };
		}

		if (!CheckWastedMoney()) {
			return new AdAvailabilityResult() { type = AdAvailabilityType.NotAvailable };
		}

		if (!CheckRegistrationDays()) {
			return new AdAvailabilityResult() { type = AdAvailabilityType.NotAvailable };
		}

		return _dict[location].GetAvailabilityResult();
	}

	/// <summary>
	/// Always reads the Default location's reward, even when the ad was shown for Journal. Returns
	/// 0 if that reward is not a CoinsReward, and throws if Default is not enabled.
	/// </summary>
	public int GetCoinsAmount()
	{
		CoinsReward reward = _dict[AdLocation.Default].Reward as CoinsReward;
		return reward == null ? 0 : reward.GetAmount();
	}


	public void ReceiveRewardOnLocation(AdLocation location)
	{
		AdUnitLocation unitLocation = _dict[location];
		ReceiveReward(location, unitLocation.Reward);
	}

	public BaseReward GetRewardOnLocation(AdLocation location)
	{
		AdUnitLocation unitLocation = _dict[location];
		return unitLocation.Reward;
	}

	private void ReceiveReward(AdLocation location, BaseReward br)
	{
		// The value sent to windows is the current Coins balance minus the reward amount: a
		// balance of 500 with a 50-coin reward notifies 450.
		br.ReceiveReward(default(RecieveRewardData));
		if (br is CoinsReward) {
			int finalCoinsValue = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins) - br.GetAmount();
			UIMainController.Instance.NotifyActiveWindows(new UIEventsValueChangedArgs { eventType = UIEventType.CoinsUpdated, NewValue = finalCoinsValue });
		}

		// Analytics is skipped when no AnalyticsController exists; the location is reported as its
		// lowercased enum name with the source "ads".
		if(MonoSingleton<AnalyticsController>.HasInstance)
		{
			MonoSingleton<AnalyticsController>.Instance.TrackReward(br, location.ToString().ToLower(), "ads");
		}
	}

	/// <summary>
	/// A bound of 0 or less disables that side, and both bounds are inclusive. With Min 3 and Max
	/// 10, days 3 and 10 pass, while days 2 and 11 fail.
	/// </summary>
	private bool CheckDaysWithoutPurchase()
	{
		int days = MonoSingleton<StorageController>.Instance.IAPHistory.GetDaysWithoutPurchase();
		if (DaysWithoutPurchaseMin > 0 && days < DaysWithoutPurchaseMin) {
			return false;
		}
		if (DaysWithoutPurchaseMax > 0 && days > DaysWithoutPurchaseMax) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Min is inclusive and Max is exclusive. With WastedMoneyMin 5 and WastedMoneyMax 50, a spent
	/// total of 5 passes but 50 fails; 0 disables either side.
	/// </summary>
	private bool CheckWastedMoney()
	{
		if (WastedMoneyMin > 0 && MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalMoneySpentCeil() < WastedMoneyMin) {
			return false;
		}
		if (WastedMoneyMax > 0 && MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalMoneySpentCeil() >= WastedMoneyMax) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// The minimum applies even when it is 0, while the maximum applies only when positive and is
	/// inclusive. With Min 7 and Max 0, day 6 fails and any day from 7 up passes.
	/// </summary>
	private bool CheckRegistrationDays()
	{
		int value = MonoSingleton<StorageController>.Instance.IAPHistory.GetDaysFromRegistration();
		if (value < MinRegistrationDays) {
			return false;
		}

		if (MaxRegistrationDays > 0 && value > MaxRegistrationDays) {
			return false;
		}

		return true;
	}
}
