using System;

/// <summary>
/// The customize dialog opened to preview a skin or building before buying it.
/// </summary>
public class PreviewDialog : CustomizeBuildingDialog
{
    public void OpenAnimalPurchase(Action<PopupCallbackParameters> callback, AnimalSkinCollectionElement skinToPurchase, bool freeCustomization = false, string questId = null)
    {
        OpenDialog();
        _window.OpenAnimalPurchase(callback, skinToPurchase, freeCustomization, questId);
    }

    public void OpenForBuildingPurchase(Action<PopupCallbackParameters> callback, BuildingCollectionElementBase lot)
    {
        OpenDialog();
        _window.OpenForBuildingPurchase(callback, lot);
    }
}
