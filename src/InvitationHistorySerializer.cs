/*
 * Reads InvitationHistory, returning a new empty instance when the saved value is a string or
 * null, so callers get an object for that value.
 */
using GameUtils;
using GameDevWare.Serialization;

public class InvitationHistorySerializer : ExtendedSaveItemSerializer<InvitationHistory>
{
    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.StringLiteral || reader.Token == JsonToken.Null) return new InvitationHistory();

        InvitationHistory item = base.Deserialize(reader) as InvitationHistory;

        return item;
    }
}
