/*
 * A serializable record pairing an offer id with the offer version that was viewed; the version
 * can change after creation.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(IAPHistoryViewedOfferSerializer))]
public class IAPHistoryViewedOffer
{
	[ExtendedDataMember("id", null)]
	public string Id { get; private set; }

	[ExtendedDataMember("ov", null)]
	public int OfferVersion { get; set; }

	public IAPHistoryViewedOffer()
	{
	}

	public IAPHistoryViewedOffer(string id, int offerVersion)
	{
		Id = id;
		OfferVersion = offerVersion;
	}
}
