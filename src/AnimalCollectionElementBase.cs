using System;
using System.Collections;
using CharacterSystem;
using UnityEngine;

/// <summary>
/// A shop element for a pet or a skin: its character is the scene character named ElementName.
/// </summary>
public abstract class AnimalCollectionElementBase : ShopElement
{
    protected AnimalCollectionElementBase(UIShopElementData shopElementData)
        : base(shopElementData)
    {
    }

    public BaseCharacter Character
    {
        get { return MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(ElementName); }
    }

    protected void CloseContainerWindow()
    {
        CloseContainerWindow(true);
    }

    protected override Vector3 GetTargetPosition()
    {
        return Character != null ? Character.GetPosition() : Vector3.zero;
    }

    /// <summary>
    /// Moves the camera to the character; the callback runs once it has arrived.
    /// </summary>
    protected override void FocusOnTarget(Action targetReachedCallback = null)
    {
        var camera = MonoSingleton<GameController>.Instance.GetMainCamera();
        camera.MoveCameraByTargetPosition(GetTargetPosition(), camera.CutsceneLerpValue);
        if (targetReachedCallback != null)
            MonoSingleton<GameController>.Instance.StartCoroutine(WaitForCamera(camera, targetReachedCallback));
    }

    private static IEnumerator WaitForCamera(CameraController camera, Action callback)
    {
        yield return new CameraIsMovingToTargetYieldInstruction(camera);
        callback();
    }
}
