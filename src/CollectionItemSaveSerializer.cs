/// <summary>
/// Empty subclass that applies the shared save-item serializer, unchanged, to CollectionItemSave.
/// </summary>
public class CollectionItemSaveSerializer : ExtendedSaveItemSerializer<CollectionItemSave>
{
}
