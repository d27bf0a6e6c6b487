/*
 * Turns a shop collection element on or off by acting on the building that has the element's name.
 */
using Assets.Scripts.Core.Types;

class BuildingCollectionElement : BuildingCollectionElementBase
{
    public BuildingCollectionElement(UIShopElementData shopElementData) : base(shopElementData)
    {
        
    }

    /// <summary>
    /// Looks the building up by ElementName, makes it customizable, then applies its default
    /// customize skin as a free customization.
    /// </summary>
    public override void EnableObject()
    {
        var building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(this.ElementName);
        building.MakeCustomizeable();
        building.GetFreeCustomization(building.GetDefaultCustomizeSkin(), null);
    }

    /// <summary>
    /// Returns the same building to its default state with no transition.
    /// </summary>
    public override void DisableObject()
    {
        var building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(this.ElementName);
        building.SetDefault(BuildingTransitionType.None);
    }
}
