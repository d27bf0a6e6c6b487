/*
 * Base for tutorial steps that place a copy of the first additional item at each position reported
 * by the step data, then wait for a click. Subclasses supply the data through GetActionData.
 * PlayAction casts that data to FUESearchStepData and stores it in the base data field. The items
 * and popup that follow read it from there, and each item uses the data's arrow rotation and
 * pivot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{   
    public abstract class FUEShowItemsAction : FUEAction
    {
        protected FUESearchStepData data;
        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            SetAllColliders(false);

            // Must run before ShowAdditionalItems and ShowPopup, which both read this.data. The
            // subclasses' own data fields hide this one.
            this.data = this.GetActionData() as FUESearchStepData;

            ShowAdditionalItems();
            ShowPopup(this.data.popupShownPositions[0], this.data.popupHidePositions, this.data.popupTextKey);
            yield break;
        }

        protected override void ShowAdditionalItems()
        {
            // With no configured items, nothing is created. Otherwise only the first item is used
            // as the template.
            if (this.data.additionalItems.Count > 0)
            {
                var item = this.data.additionalItems[0];
                List<Vector2> positions = this.data.GetPositions();
                // The list is cleared before it is refilled, so the new copies replace earlier
                // entries.
                this.additionalItems.Clear();
                for (int i = 0; i < positions.Count; i++)
                {
                    // Copies are created under the running FUE popup's root, so
                    // FUEController.fueInProgress must be set at this point.
                    var additionalItem = item.CreateItem(FUEController.fueInProgress.popup.root);
                    this.additionalItems.Add(additionalItem);
                    Vector3 position3 = positions[i];
                    var pos = position3;
                    additionalItem.transform.position = pos;
                    additionalItem.transform.localEulerAngles = this.data.arrowRotation;
                    additionalItem.GetComponent<RectTransform>().pivot = this.data.arrowPivot;
                }
            }
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }
    }

    public abstract class FUESearchStepData : FUEWithAdditionalItemsStepData
    {
        /// <summary>
        /// A subclass clears and refills this list in GetPositions, so every call returns the same
        /// list instance.
        /// </summary>
        protected List<Vector2> positions = new List<Vector2>();

        public Vector2 arrowPivot;
        public Vector3 arrowRotation;
        
        public virtual List<Vector2> GetPositions()
        {
            return this.positions;
        }
    }
}
