/// <summary>
/// Uses the extended save item serializer for CharacterSaveItem, adding nothing.
/// </summary>
public class CharacterSaveItemSerializer : ExtendedSaveItemSerializer<CharacterSaveItem>
{
}
