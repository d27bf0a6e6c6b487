/*
 * Returns the position of the HUD collect-panel slot chosen by id, used as the focus point of a
 * tutorial step.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUESearchTaskPanelStepData : FUESearchItemStepData
    {
        public int id;

        public override Vector2 GetPosition()
        {
            Vector3 value = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetCollectPanelSlotPos(this.id).Value;
            // The implicit Vector3-to-Vector2 conversion drops the z component.
            return value;
        }
    }
}
