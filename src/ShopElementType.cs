/// <summary>
/// Kinds of item a shop element can hold, from buildings to skins.
/// </summary>
public enum ShopElementType
{
    Building,
    BuildingSkin,
    Pet,
    PetSkin,
    CharacterSkin
}
