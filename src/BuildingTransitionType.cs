/// <summary>
/// Ways a building can change, from none or instant to customization.
/// </summary>
public enum BuildingTransitionType
{
    None,
    Instantly,
    Progress,
    MakeCustomizable,
    FreeCustomization,
    PreviewCustomization
}
