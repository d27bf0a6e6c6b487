using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// One step of a match-3 tutorial. The player (Match3FUEPlayer) prepares the scene, plays the
    /// step, waits for its finish condition, then restores the scene.
    /// </summary>
    public abstract class FUEAction : ScriptableObject
    {
        protected List<AdditionalItem> additionalItems = new List<AdditionalItem>();

        public abstract IEnumerator PlayAction();

        public abstract FUEBaseStepData GetActionData();

        public abstract FUECondition GetActionFinishCondition();

        public virtual void SetSceneBeforAction()
        {
        }

        /// <summary>
        /// After delay: hides the popup, removes the step's items, lets every swap and tap through
        /// again and gives the HUD buttons back.
        /// </summary>
        public virtual IEnumerator SetSceneDefault(float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }

            if (FUEController.fueInProgress)
            {
                FUEController.fueInProgress.popup.Hide();
            }

            for (int i = 0; i < additionalItems.Count; i++)
            {
                if (additionalItems[i])
                {
                    Destroy(additionalItems[i].gameObject);
                }
            }
            additionalItems.Clear();

            MonoSingleton<AnimationAssistant>.Instance.SwapChecker = null;
            SetAllColliders(true);
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnableButtons();
        }

        /// <summary>
        /// Turns taps on every board slot on or off.
        /// </summary>
        protected void SetAllColliders(bool state)
        {
            foreach (Slot slot in MonoSingleton<FieldAssistant>.Instance.allSlots)
            {
                SetCollider(slot, state);
            }
        }

        /// <summary>
        /// Blocks (or unblocks) the straight neighbours of slot other than pair, so slot can only
        /// swap with pair.
        /// </summary>
        protected void BlockNearSlots(Slot slot, Slot pair, bool block = true)
        {
            if (!slot)
                return;

            foreach (Side side in new[] { Side.Top, Side.Bottom, Side.Left, Side.Right })
            {
                Slot near = slot[side];
                if (near && near != pair)
                {
                    SetCollider(near, !block);
                }
            }
        }

        protected void ShowPopup(Vector2 shownPosition, Vector2 hidePosition, string textKey)
        {
            FUEController.fueInProgress.popup.Show(shownPosition, hidePosition, textKey);
        }

        protected void ShowMask(FUEMaskProperties properties, Vector3 position, float scalePerSecond, float startScale, float endScale, float radius, float boardingOffset = 1f)
        {
            FUEController.fueInProgress.popup.ShowMask(properties, position, scalePerSecond, startScale, endScale, radius, boardingOffset);
        }

        /// <summary>
        /// Puts a copy of each of the step's extra items on the popup; subclasses place them.
        /// </summary>
        protected virtual void ShowAdditionalItems()
        {
            additionalItems.Clear();

            var data = GetActionData() as FUEWithAdditionalItemsStepData;
            if (data == null)
                return;

            for (int i = 0; i < data.additionalItems.Count; i++)
            {
                additionalItems.Add(data.additionalItems[i].CreateItem(FUEController.fueInProgress.popup.root));
            }
        }

        private static void SetCollider(Slot slot, bool state)
        {
            var collider = slot.GetComponent<Collider2D>();
            if (collider != null)
            {
                collider.enabled = state;
            }
        }
    }
}
