/*
 * Serializer for DailyChallengeHistory that calls the item's OnDeserialize after reading and its
 * OnSerialize before writing; other values go straight to the base serializer.
 */
using GameDevWare.Serialization;

public class DCHistorySerializer : ExtendedSaveItemSerializer<DailyChallengeHistory>
{
    public override object Deserialize(IJsonReader reader)
    {
        DailyChallengeHistory history = base.Deserialize(reader) as DailyChallengeHistory;
        if (history != null)
            history.OnDeserialize();
        return history;
    }

    public override void Serialize(IJsonWriter writer, object value)
    {
        DailyChallengeHistory history = value as DailyChallengeHistory;
        if (history != null)
            history.OnSerialize();
        base.Serialize(writer, value);
    }
}
