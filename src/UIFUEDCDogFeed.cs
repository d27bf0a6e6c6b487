/*
 * Dog-feed tutorial whose stage 0 reads the pet name from its DCFUEParams and looks that pet up in
 * the magic box.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFUEDCDogFeed : UIRichFUEObject
{
    public override void  SwitchStage(int stageIndex)
    {
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 0:
                OnSwitchStage0();
                break;
        }
    }

    #region  Stage0
    public void OnSwitchStage0() 
    {
        string petName = (_fueWindow.FUEParams as DCFUEParams).PetName;
        var pet = GameController.Instance.MagicBox.GetPetAnimalByName(petName);
    }

    /// <summary>
    /// Advances to stage 1, which has no handler here and relies on the base stage switch.
    /// </summary>
    public void OnButtonClick()
    {
        SwitchStage(1);
    }
    #endregion
}
