/*
 * Describes a special offer loaded from JSON and decides whether it can be shown at a given
 * location. CreateSpecialOfferByJSON picks the subclass from the "type" field and has it read the
 * shared fields through InitByJSON; subclasses supply Use and their products. Availability
 * combines location flags, player level, the A/B group, the cached expiry flag and linked
 * segments. Expiry is worked out again only in InitByJSON and CheckExpiredNow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using SimpleJSON;

public abstract class SpecialOffer : ISpecialOffer, IIapOffer
{
	public string Id { get; private set; }

	public CurrencyType CurrencyType { get; private set; }

	public RewardsList RewardsList { get; private set; }

	public SpecialOfferLocation LocationFlags { get; private set; }

	public int Percent { get; private set; }

	public int MinLevel { get; private set; }

	public bool OneTimePurchase { get; private set; }

	public int Priority { get; private set; }

	public int LastRecoveryTime { get; private set; }

	public int OfferVersion { get; private set; }

	public int StartTime { get; private set; }

	public int EndTime { get; private set; }

	public bool Expired { get; private set; }

	public string ABGroup { get; private set; }

	private string _assetName;

	private List<OfferSegment> _segments = new List<OfferSegment>();

	public static SpecialOffer CreateSpecialOfferByJSON(SimpleJSON.JSONNode json)
	{
		CurrencyType currencyType = CurrencyTypeExtensions.GetCurrencyType((string)json["type"]);
		// Only the Store and Group types produce an offer; any other type returns null.
		switch (currencyType)
		{
		case CurrencyType.Store:
		{
			StoreSpecialOffer storeSpecialOffer = new StoreSpecialOffer();
			storeSpecialOffer.InitByJSON(json);
			return storeSpecialOffer;
		}
		case CurrencyType.Group:
		{
			CombinedSpecialOffer combinedSpecialOffer = new CombinedSpecialOffer();
			combinedSpecialOffer.InitByJSON(json);
			return combinedSpecialOffer;
		}
		default:
			return null;
		}
	}

	public virtual string GetLocalizedOldPriceText()
	{
		return "old";
	}

	public virtual string GetLocalizedNewPriceText()
	{
		return "new";
	}

	public virtual string GetPercentText()
	{
		return $"{Percent}%";
	}

	/// <summary>
	/// Checks in order: the location flag bit is set, the current default-mode level is at least
	/// MinLevel, the A/B group matches, the offer is not expired, and, if segments are linked, at
	/// least one is active; for example, MinLevel 10 at level 9 returns false.
	/// </summary>
	public virtual bool IsAvailableOnLocation(SpecialOfferLocation location)
	{
		if ((LocationFlags & location) == 0)
		{
			return false;
		}
		if (MonoSingleton<GameController>.Instance.Match3ManagerGetter.GetMatch3TypeByType(Match3Engine.Match3Type.Default).GetMatch3Level() < MinLevel)
		{
			return false;
		}
		if (!CheckABGroup())
		{
			return false;
		}
		if (Expired)
		{
			return false;
		}
		if (_segments.Count > 0)
		{
			return _segments.Any((OfferSegment x) => x.IsActive());
		}
		return true;
	}

	public bool IsTimedOffer()
	{
		return EndTime > 0;
	}

	/// <summary>
	/// Goes negative once EndTime has passed; it means something only for timed offers.
	/// </summary>
	public int GetSecondsLeft()
	{
		return EndTime - DateTimeUtils.GetCurrentTime();
	}

	/// <summary>
	/// Returns true only on the call where the offer first becomes expired; once Expired is set it
	/// returns false.
	/// </summary>
	public bool CheckExpiredNow()
	{
		if (!Expired)
		{
			RecalculateExpired();
			return Expired;
		}
		return false;
	}

	public abstract void Use();

	public virtual string GetAnalyticsId()
	{
		return null;
	}

	public abstract IEnumerable<ISpecialOfferProduct> GetSpecialOffersProducts();

	/// <summary>
	/// An empty group matches everyone; otherwise the server's current groups must contain it, and
	/// a null group list fails.
	/// </summary>
	private bool CheckABGroup()
	{
		if (string.IsNullOrEmpty(ABGroup))
		{
			return true;
		}
		string[] currentABGroups = GameServer.Instance.GetCurrentABGroups();
		return currentABGroups != null && currentABGroups.Contains(ABGroup);
	}

	private void RecalculateExpired()
	{
		// EndTime 0 means no end, so the offer never expires; otherwise it is expired once the
		// current time reaches EndTime.
		Expired = (EndTime > 0 && !(EndTime > DateTimeUtils.GetCurrentTime()));
	}

	protected virtual void InitByJSON(SimpleJSON.JSONNode json)
	{
		Id = (string)json["id"];
		CurrencyType = CurrencyTypeExtensions.GetCurrencyType((string)json["type"]);
		RewardsList = new RewardsList(json["rewards"].AsArray, "id");
		_assetName = (string)json["asset"];
		// Parsed case-insensitively; a name that is not in the enum makes Enum.Parse throw.
		LocationFlags = (SpecialOfferLocation)Enum.Parse(typeof(SpecialOfferLocation), (string)json["location"], true);
		Percent = json["percent"].AsInt;
		MinLevel = json["lvl"].AsInt;
		OneTimePurchase = "one-time".Equals((string)json["purchase"]);
		OfferVersion = json["reset"].AsInt;
		Priority = json["priority"].AsInt;
		ABGroup = (string)json["ab"];
		// Start and end arrive as millisecond strings and are stored as seconds, so "5000" becomes
		// 5; a value that does not parse leaves the time at 0, which for the end means no end.
		if (long.TryParse((string)json["start"], out long result))
		{
			StartTime = (int)(result / 1000);
		}
		if (long.TryParse((string)json["end"], out result))
		{
			EndTime = (int)(result / 1000);
		}
		// Expiry is first set here, from the clock at load time.
		RecalculateExpired();
		LinkSegments(json["segments"]);
	}

	public SpecialOfferSO GetAsset()
	{
		return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<SpecialOfferSO>("uibundle", _assetName, true);
	}

	/// <summary>
	/// Segment ids that GetSegmentById does not find are skipped, and an empty list links nothing,
	/// so the offer is not limited by segments.
	/// </summary>
	private void LinkSegments(JSONNode json)
	{
		int count = json.Count;
		if (count <= 0)
		{
			return;
		}
		for (int i = 0; i < json.Count; i++)
		{
			string id = (string)json[i];
			OfferSegment segmentById = MonoSingleton<GameController>.Instance.SpecialOffers.GetSegmentById(id);
			if (segmentById != null)
			{
				_segments.Add(segmentById);
			}
		}
	}
}
