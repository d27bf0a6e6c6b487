/*
 * Yields null for a string or null token, which LocationSaveItemSerializer then removes from the
 * skin list.
 */
using GameDevWare.Serialization;

public class LocationSkinSaveItemSerializer : ExtendedSaveItemSerializer<LocationSkinSaveItem>
{
    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.StringLiteral || reader.Token == JsonToken.Null) return null;
        return base.Deserialize(reader);
    }
}
