/*
 * Wraps the base serializer for IAPHistory: OnDeserialize runs on the read object before it is
 * returned, and OnSerialize runs before the object is written.
 */
using GameDevWare.Serialization;

public class IAPHistorySerializer : ExtendedSaveItemSerializer<IAPHistory>
{
    public override object Deserialize(IJsonReader reader)
    {
        IAPHistory history = base.Deserialize(reader) as IAPHistory;
        if (history != null)
            history.OnDeserialize();
        return history;
    }

    public override void Serialize(IJsonWriter writer, object value)
    {
        IAPHistory history = value as IAPHistory;
        if (history != null)
            history.OnSerialize();
        base.Serialize(writer, value);
    }
}
