/*
 * Reads HistoricalPhotoSaveItem with the base serializer and returns it, or null if the result is
 * not that type.
 */
using GameDevWare.Serialization;

public class HistoricalPhotoSaveItemSerializer : ExtendedSaveItemSerializer<HistoricalPhotoSaveItem>
{
    public override object Deserialize(IJsonReader reader)
    {
        HistoricalPhotoSaveItem history = base.Deserialize(reader) as HistoricalPhotoSaveItem;
        return history;
    }
}
