/*
 * Returns the world position of the centre of the HUD moves-count label. TransformPoint converts
 * the centre of the label's local rect into world space.
 */
using System;
using UnityEngine;
using Match3Engine.FUE;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchMovesCountStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            RectTransform rect = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ProgressPanel.MovesCountLabel.rectTransform;
            return rect.TransformPoint(rect.rect.center);
        }
    }
}
