/*
 * Tutorial step that points at the HUD moves-count label. It disables the HUD buttons and shows a
 * mask at the label position from FUESearchMovesCountStepData. It also shows a popup and the
 * additional items, then ends on the click condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEMovesCountAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchMovesCountStepData data;
        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            var position = data.GetPosition();
            float scaleRatio = data.GetScale();
            // The third mask argument is 1 here, where most other steps pass 0. The fifth is twice
            // the scale ratio.
            ShowMask(data.maskProperties, position, 1, 1, 2 * scaleRatio, scaleRatio);
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            ShowAdditionalItems();
            yield break;
        }

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }
    }

}
