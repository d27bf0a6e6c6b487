/*
 * Plantation icon for the needs-water status; a click waters the plantation through the plant
 * element looked up by its id.
 */
using Match3Engine;

public class UIPlantationIconNeedWater : UIPlantationIconBase
{
    public override PlantElement.PlantPourStatus GetIconType()
    {
        return PlantElement.PlantPourStatus.NeedWater;
    }

    public override void OnIconClick()
    {
        GameController.Instance.Plantation.PourPlantation(GameController.Instance.MagicBox.GetPlantElementByName(_parent.id), _parent);
    }
}
