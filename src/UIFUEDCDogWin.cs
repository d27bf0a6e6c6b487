/*
 * Tutorial that spotlights a named pet in the 3D scene and, from its button, hands off to the
 * dog-feed tutorial. Opening freezes the main camera and tracks the pet each frame; closing
 * unfreezes the camera.
 */
using UnityEngine;

public class UIFUEDCDogWin : UIRichFUEObject
{
    public override void OnOpen(GameFUEDialog fueWindow)
    {
        base.OnOpen(fueWindow);

        DCFUEParams FUEparams = (_fueWindow.FUEParams as DCFUEParams);
        string petName = FUEparams.PetName;
        CharacterSystem.BaseCharacter _pet = GameController.Instance.Characters.GetCharacterByName(petName);
        // An unknown pet name leaves the camera free and sets no tracking.
        if (_pet != null)
        {
            CameraController cameraController = GameController.Instance.GetMainCamera();
            cameraController.IsFreezed = true;

            Camera uiCamera = UIMainController.Instance.GetUICamera();

            SetUpdateAction(() =>
            {
                var screenPoint = cameraController.MainCamera.WorldToScreenPoint(_pet.transform.position);

                // The pet's world position goes to screen space through the main camera, then into
                // the UI camera's world space; without a UI camera the raw screen point is used.
                GetcurrentStage().circleMask.position = uiCamera != null ? uiCamera.ScreenToWorldPoint(screenPoint) :screenPoint;
            });

            var pet = GameController.Instance.MagicBox.GetPetAnimalByName(petName);
        }
    }

    public override void OnWindowClose()
    {
        base.OnWindowClose();

        CameraController cameraController = GameController.Instance.GetMainCamera();
        if (cameraController != null)
        {
            cameraController.IsFreezed = false;
        }
    }

    public void OnButtonClick()
    {
        _fueWindow.Close();
        GameController.Instance.DailyChallenges.ChangeFUEStep(DailyChallengeSystem.FUEsStep.FedHisDog);
        // Starts the dog-feed tutorial with the pet name fixed as Dog, not the name this tutorial
        // was opened with.
        GameController.Instance.DailyChallenges.ShowFUE("dc_dog_feed", new DCFUEParams { PetName = "Dog" });
    }
}
