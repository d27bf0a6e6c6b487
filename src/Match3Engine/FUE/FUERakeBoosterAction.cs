/*
 * Tutorial step that introduces the hammer booster button. Before the step it turns off colliders
 * and hints, and disables the HUD buttons unless the booster buttons are already shown. During the
 * step it slides the button in if needed and waits for the tween. It then adds a free hammer,
 * makes the button interactable, and masks it with a popup. Finally it adds a click listener that
 * marks the button-click condition finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine.FUE;
using UnityEngine.Events;

namespace Match3Engine.FUE
{
    [Assets.Scripts.Cutscene.NodeGroup("Action")]
    public class FUERakeBoosterAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchRakeStepData data;
        [SerializeField] protected FUEWaitUntilButtonClickedCondition condition;
        
        public override void SetSceneBeforAction()
        {
            SetAllColliders(false);
            // Turns off the session hint so it cannot appear over the tutorial.
            MonoSingleton<SessionAssistant>.Instance.showHint = false;
            if (!ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")
                .IsBoosterButtonsShown)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            }
        }

        public override IEnumerator PlayAction()
        {
            // The hammer button's Interactable is set back to true further down, after this call.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            if (!ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")
                .IsBoosterButtonsShown)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.Tween.ShowElement(UIAnimationMode.Default);
                // Waits the tween's duration so that the mask, which is placed later, is
                // positioned after the button has finished moving in.
                yield return new WaitForSeconds(ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.Tween.duration);
            }

            // The free hammer is added through GameResources before the button becomes
            // interactable.
            MonoSingleton<GameController>.Instance.GameResources.AddFreeHammer();

            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.Interactable = true;

            var scaleRatio = data.GetScale();
            var position = data.GetPosition();
            // The third mask argument is 0 and the fifth is twice the scale ratio, matching the
            // slot steps.
            ShowMask(data.maskProperties, position, 0, 1, 2 * scaleRatio, scaleRatio);
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            ShowAdditionalItems();

            UnityAction clickEvent = null;
            
            // A click on the hammer button sets isFinished on the finish condition, which ends the
            // step.
            clickEvent = ()=>{
                condition.isFinished = true;
                clickEvent = null;
            };

            if (!ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController")
                .IsBoosterButtonsShown)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.uiButton.buttonRef.onClick.AddListener(clickEvent);
            }
            else
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").HammerBoosterButton.uiButton.buttonRef.onClick
                    .AddListener(clickEvent);
            }
        }
        
        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }
    }
}
