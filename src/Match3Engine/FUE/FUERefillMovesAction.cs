/*
 * Tutorial step shown when the player has run out of moves. It queues the OutOfMovesDialog and
 * closes it again, then shows a popup and a mask around the dialog's play button. The coroutine
 * waits until the move count is above zero, then calls OpenInQueue again with false.
 * FUERefillMovesStepData finds the button by opening the dialog and projecting the button through
 * the UI camera. FUERefillMovesCondition finishes at once, so the wait inside PlayAction holds the
 * step.
 */
using System;
using System.Collections;
using Match3Engine;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUERefillMovesAction : FUEAction
    {
        public FUERefillMovesStepData data;
        [SerializeField] protected FUERefillMovesCondition condition;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        public override IEnumerator PlayAction()
        {
            SetAllColliders(true);
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("OutOfMovesDialog", null, true);
            ManagerLocator.Get<IDialogManager>().Close<OutOfMovesDialog>();
            
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            ShowMask(data.maskProperties, data.GetPosition(), 0, 1, 2 * data.GetScale(), data.GetScale());

            // Blocks the step until MovesCount rises above 0, for example after the player refills
            // moves.
            yield return new WaitUntil(() => SessionAssistant.logic.MovesCount>0);
            
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("OutOfMovesDialog", null, false);
        }
    }

    [Serializable]
    public class FUERefillMovesStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            //needs to open dialog to get position
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("OutOfMovesDialog", null);
            
            // Looks the dialog up by name after queuing it, so the lookup depends on the
            // OpenInQueue call above it.
            var dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<OutOfMovesDialog>("OutOfMovesDialog") as OutOfMovesDialog;

            RectTransform playButtonTransform = dialog.PlayButtonTransform;
            Camera uiCam = UIMainController.Instance.GetUICamera();
            // WorldToScreenPoint returns a Vector3. The depth is dropped when the result converts
            // to Vector2, leaving screen x and y only.
            return uiCam.WorldToScreenPoint(playButtonTransform.position);
        }
    }

    [Serializable]
    public class FUERefillMovesCondition : FUECondition
    {
        public override IEnumerator Wait()
        {
            yield break;
        }
    }
}
