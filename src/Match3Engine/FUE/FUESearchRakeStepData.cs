/*
 * Returns the world position of the centre of the hammer booster button's rectangle.
 * TransformPoint converts the button's local rect centre.
 */
using System;
using UnityEngine;
using Match3Engine.FUE;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchRakeStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            RectTransform rect = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.Rect;
            return rect.TransformPoint(rect.rect.center);
        }
    }
}
