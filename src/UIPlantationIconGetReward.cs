/*
 * Plantation icon for the reward-ready status; a click collects the reward through the plant
 * element looked up by the plantation's id.
 */
using UnityEngine;

public class UIPlantationIconGetReward : UIPlantationIconBase
{
    [SerializeField] private GameObject _fueObject;

    public override void AttachToBuilding(Plantation plant)
    {
        base.AttachToBuilding(plant);

        // The FUE object is optional, and since ShouldDisplayFUEIcon returns false it is hidden on
        // every attach.
        if (_fueObject != null)
        {
            _fueObject.SetActive(ShouldDisplayFUEIcon());
        }
    }

    public override PlantElement.PlantPourStatus GetIconType()
    {
        return PlantElement.PlantPourStatus.GetReward;
    }

    public override void OnIconClick()
    {
        GameController.Instance.Plantation.TakeReward(GameController.Instance.MagicBox.GetPlantElementByName(_parent.id), _parent);
    }

    public bool ShouldDisplayFUEIcon()
    {
        return false;
    }
}
