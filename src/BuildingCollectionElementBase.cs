using UnityEngine;

/// <summary>
/// A shop element for a building or one of its skins: the building named ElementName, the skin
/// SkinId.
/// </summary>
public abstract class BuildingCollectionElementBase : CollectionElementBase
{
    protected BuildingCollectionElementBase(UIShopElementData shopElementData)
        : base(shopElementData)
    {
    }

    public Building Building
    {
        get { return MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(ElementName); }
    }

    public BuildingSkinOption GetBuildingSkinOption()
    {
        return Building.GetBuildingSkinOptionById(SkinId);
    }

    /// <summary>
    /// Owned elements apply their skin at once; others open the purchase preview.
    /// </summary>
    public override bool OnIconSkinClick()
    {
        if (!IsPreviewAvaliable())
            return false;
        if (Locked)
        {
            CloseContainerWindow(false);
            FocusOnTarget(OpenCustomizationForPurchase);
            return false;
        }
        Building.TryUpdateCustomization(SkinId);
        FocusOnTarget();
        CloseContainerWindow(true);
        return true;
    }

    protected override void OpenCustomizationForPurchase()
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindowForPurchase(x => { }, this);
    }

    protected override void OpenCustomizationForPreview()
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindow(Building, x => { }, false, null, GetBuildingSkinOption());
    }

    public override bool IsObjectEnabled()
    {
        return Building != null && Building.IsBuilt();
    }

    protected override Vector3 GetTargetPosition()
    {
        return Building != null && Building.Object != null ? Building.Object.transform.position : Vector3.zero;
    }
}
