/// <summary>
/// Uses the extended save item serializer for CharacterSkinSaveItem, adding nothing.
/// </summary>
public class CharacterSkinSaveItemSerialzer : ExtendedSaveItemSerializer<CharacterSkinSaveItem>
{
}
