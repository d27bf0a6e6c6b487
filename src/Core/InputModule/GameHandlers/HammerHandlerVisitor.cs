/*
 * Forwards hammer-mode clicks on slots, chips, abilities and substrates to each target's
 * OnHammerClick with this visitor. ApplyHammer starts a coroutine on the given target only when no
 * hammer use is in progress. The coroutine shows an effect, waits half a second and runs the item
 * action. On success it spends the booster and switches input back to the default visitor. A busy
 * flag, cleared by OnActivate and after a second delay, makes clicks during a running use do
 * nothing.
 */
using System;
using System.Collections;
using Match3Engine;
using Match3Engine.Core.Ability;
using UnityEngine;

namespace Core.InputModule.GameHandlers
{
    public class HammerHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// Set at the start of ApplyHammer and cleared by the delayed cleanup at the end of the
        /// routine; while true, ApplyHammer ignores calls.
        /// </summary>
        private bool    _hammerBoosterInProgress;
        private static  HammerHandlerVisitor _instance = null;
        
        private HammerHandlerVisitor() { }

        public static HammerHandlerVisitor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new HammerHandlerVisitor();
            }

            return _instance;
        }
        
        public void OnActivate()
        {
            // Clearing here means a freshly activated hammer mode always accepts its first
            // ApplyHammer call.
            _hammerBoosterInProgress = false;
        }

        public void OnDeactivate() { }

        public void OnPressDown(Slot slot) { }
        
        public void OnPressDown(Chip chip) { }
        
        public void OnPressUp(Slot slot) { }
        
        public void OnPressUp(Chip chip) { }

        public void OnClick(Slot slot)
        {
            slot.OnHammerClick(this);
        }

        public void OnClick(Chip chip)
        {
            chip.OnHammerClick(this);
        }

        public void OnClick(Ability ability)
        {
            ability.OnHammerClick(this);
        }

        public void OnClick(Substrate substrate)
        {
            substrate.OnHammerClick(this);
        }
        
        public void OnSwap(Chip chip, Side swapSide) { }

        public void ApplyHammer(MonoBehaviour target, Func<bool> itemAction)
        {
            if (_hammerBoosterInProgress == false)
            {
                // The flag becomes true here. The routine runs on the target, so it ends if that
                // MonoBehaviour is disabled or destroyed.
                _hammerBoosterInProgress = !_hammerBoosterInProgress;
                target.StartCoroutine(ApplyHammerRoutine(target.transform.position, itemAction));
            }
        }
        
        private IEnumerator ApplyHammerRoutine(Vector3 position, Func<bool> itemAction)
        {
            var ham = MonoSingleton<PoolManager>.Instance.HammerBoosterEffect_Pool.GetObject().Spawn(null, position);
            // This wait object is reused for the delayed cleanup below, so the effect stays up for
            // about 0.5 + 0.5 = 1 second.
            var wait = new WaitForSeconds(0.5f);
            yield return wait;
            
            SessionAssistant.Instance.EventCount += 1;
            
            // Only a true result consumes the booster and leaves hammer mode. On false the visitor
            // stays active, so another target can be tried after the cleanup.
            if (itemAction.Invoke())
            {
                MonoSingleton<PoolManager>.Instance.HammerBoosterCrushEffect_Pool.GetObject().Spawn(null, position);
                
                MonoSingleton<AudioAssistant>.Instance.Shot("BroomUse");

                // Analytics are recorded only when UseBooster reports success.
                if (GameController.Instance.UseBooster(BoosterType.Broom))
                {
                    SessionAssistant.logic.AnalyticsCollector.OnUseBooster(BoosterType.Broom);
                }
                
                GameController.Instance.DeselectBooster(BoosterType.Broom);
                ControlAssistant.Instance.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }

            // The HUD refresh and swap unlock run for both outcomes of the item action.
            var hud = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController");

            hud.RefreshBoosterButtons();

            ControlAssistant.Instance.UnlockSwap();
            
            // The cleanup runs half a second later, so clicks in that window are still ignored by
            // ApplyHammer.
            InvokeHelper.Invoke(() =>
            {
                _hammerBoosterInProgress = false;
                ham.Despawn();
                SessionAssistant.logic.MovementIDChanged();
                
            }, wait);
        }
    }
}
