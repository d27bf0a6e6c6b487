/*
 * Looks up the swap booster button on the HUD and returns the centre of its rect converted to
 * world space, as the focus point for a tutorial step.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchSwapStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            RectTransform rect = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SwapBoosterButton.Rect;
            return rect.TransformPoint(rect.rect.center);
        }
    }
}
