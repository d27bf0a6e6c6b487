/*
 * A string or null token yields null instead of an offer; any other token is read normally.
 */
using GameDevWare.Serialization;

public class IAPHistoryViewedOfferSerializer : ExtendedSaveItemSerializer<IAPHistoryViewedOffer>
{
    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.StringLiteral || reader.Token == JsonToken.Null) return null;
        return base.Deserialize(reader);
    }
}
