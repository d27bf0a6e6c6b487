/*
 * A serializable record, stored under short keys, of how many times a product key was bought, the
 * latest purchase Unix time and the highest offer version.
 */
using GameDevWare.Serialization;
using UnityEngine;

[TypeSerializer(typeof(IAPHistoryItemSerializer))]
public class IAPHistoryItem
{
	[ExtendedDataMember("key", null)]
	public string ProductKey { get; private set; }

	[ExtendedDataMember("count", null)]
	public int PurchaseCount { get; private set; }

	[ExtendedDataMember("lasttime", null)]
	public int LastPurchaseUnixTime { get; private set; }

	[ExtendedDataMember("ov", null)]
	public int OfferVersion { get; private set; }

	public IAPHistoryItem()
	{
	}

	public IAPHistoryItem(string key, int count, int lasttime, int offerVersion)
	{
		ProductKey = key;
		PurchaseCount = count;
		LastPurchaseUnixTime = lasttime;
		OfferVersion = offerVersion;
	}

	/// <summary>
	/// Merges a purchase: counts add, while time and offer version keep the larger value; for
	/// example, count 2 at time 100 plus (1, 90) gives count 3 at time 100.
	/// </summary>
	public void AddPurchase(int count, int lastTime, int offerVersion)
	{
		PurchaseCount += count;
		LastPurchaseUnixTime = Mathf.Max(lastTime, LastPurchaseUnixTime);
		OfferVersion = Mathf.Max(OfferVersion, offerVersion);
	}
}
