/*
 * Base save-item serializer applied to CollectionBlock with no extra behaviour.
 */
using GameDevWare.Serialization;

public class MagicBoxBlockSerializer : ExtendedSaveItemSerializer<CollectionBlock>
{
}
