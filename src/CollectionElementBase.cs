using System;
using System.Collections;

/// <summary>
/// A shop element whose object stands in the scene: focusing on it moves the camera to its target
/// position.
/// </summary>
public abstract class CollectionElementBase : ShopElement
{
    protected CollectionElementBase(UIShopElementData shopElementData)
        : base(shopElementData)
    {
    }

    /// <summary>
    /// Moves the camera to the target; the callback runs once it has arrived.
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
