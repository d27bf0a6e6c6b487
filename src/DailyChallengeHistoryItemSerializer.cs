/*
 * Uses the base save-item serializer for DailyChallengeHistoryItem with no changes.
 */
using GameDevWare.Serialization;

public class DailyChallengeHistoryItemSerializer : ExtendedSaveItemSerializer<DailyChallengeHistoryItem>
{
}
