
/// <summary>
/// Shop collection element for building skins; it adds nothing to its base class.
/// </summary>
public class BuildingSkinCollectionElement : BuildingCollectionElementBase
{
    public BuildingSkinCollectionElement(UIShopElementData shopElementData) : base(shopElementData)
    {
    }
}
