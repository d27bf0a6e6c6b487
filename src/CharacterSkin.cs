/// <summary>
/// A wardrobe skin as the collections XML lists it: its id, sprite and the character it is for.
/// </summary>
public class CharacterSkin
{
    public string Id { get; set; }
    public string SpriteName { get; set; }
    public string ElementName { get; set; }
}
