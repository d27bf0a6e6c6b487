/*
 * Tutorial action that disables the HUD buttons, places a mask at the middle of the screen and
 * shows a text popup without positioning any additional items, then ends when its click condition
 * is met.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsWithoutAdditionalItemsAction : FUEAction
    {
        [SerializeField]
        protected FUESimpleStepData data;

        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            float scale = this.data.GetScale();
            // Screen.width / 2 is integer division, so odd sizes round down before the cast; the
            // screen centre is then mapped to world space through the field camera.
            Vector3 position = MonoSingleton<FieldCamera>.Instance.camera.ScreenToWorldPoint(new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2)));
            // Uses the same argument pattern as the other FUE actions, 2×scale followed by scale,
            // e.g. a step scale of 0.5 passes 1 and 0.5.
            this.ShowMask(this.data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            // Only the first shown position is used, and an empty popupShownPositions throws here.
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            yield break;
        }

        public override FUEBaseStepData GetActionData()
        {
            return this.data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return this.condition;
        }
    }
}
