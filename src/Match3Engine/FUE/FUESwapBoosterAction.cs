/*
 * Tutorial step that introduces the swap booster: it reveals the booster button if it is hidden,
 * grants a free swap, and then masks and labels the button until the player clicks it.
 * SetSceneBeforAction runs first and turns off field colliders and hints, plus the HUD buttons
 * when the booster row isn't shown. PlayAction then waits for the button's show tween and the
 * booster panel transition before placing the mask. A click listener flips the finish condition
 * that GetActionFinishCondition hands out.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUESwapBoosterAction : FUEShowUIAction
    {
        [SerializeField]
        protected FUESearchSwapStepData data;

        [SerializeField]
        protected FUEWaitUntilButtonClickedCondition condition;

        public override void SetSceneBeforAction()
        {
            this.SetAllColliders(false);
            MonoSingleton<SessionAssistant>.Instance.showHint = false;
            // HUD buttons are disabled only when the booster row is hidden; otherwise they are
            // left as they are.
            if (!ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").IsBoosterButtonsShown)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            }
        }

        public override IEnumerator PlayAction()
        {
            if (!ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").IsBoosterButtonsShown)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SwapBoosterButton.Tween.ShowElement(UIAnimationMode.Default);
                // Waits for the tween's full duration so that the mask is placed after the button
                // has reached its shown position.
                yield return new WaitForSeconds(ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SwapBoosterButton.Tween.duration);
            }
            // The free swap gives the player a booster to spend on the click this step asks for.
            MonoSingleton<GameController>.Instance.GameResources.AddFreeSwap();
            // This wait runs whether or not the button had to be revealed above.
            yield return new WaitForSeconds(ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BoosterPanelTrans.duration);
            float scale = this.data.GetScale();
            Vector2 position = this.data.GetPosition();
            this.ShowMask(this.data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            this.ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            this.ShowAdditionalItems();
            // Sets the finish condition when the swap button is clicked.
            UnityAction clickEvent = delegate
            {
                this.condition.isFinished = true;
                clickEvent = null;
            };
            // Re-enables the booster panel after DisableButtons so that the swap button can
            // receive the click.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableBoosterPanel();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").SwapBoosterButton.uiButton.buttonRef.onClick.AddListener(clickEvent);
            yield break;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return this.condition;
        }

        public override FUEBaseStepData GetActionData()
        {
            return this.data;
        }
    }
}
