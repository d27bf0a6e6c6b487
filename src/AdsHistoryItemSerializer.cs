using GameDevWare.Serialization;

/// <summary>
/// Empty subclass that applies the shared save-item serializer, unchanged, to AdsHistoryItem.
/// </summary>
public class AdsHistoryItemSerializer : ExtendedSaveItemSerializer<AdsHistoryItem>
{
}
