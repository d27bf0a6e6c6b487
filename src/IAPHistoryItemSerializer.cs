/*
 * Plain base save-item serializer for IAPHistoryItem with no extra fields.
 */
using GameDevWare.Serialization;

public class IAPHistoryItemSerializer : ExtendedSaveItemSerializer<IAPHistoryItem>
{
}
