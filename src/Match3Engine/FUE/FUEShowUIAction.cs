/*
 * Base for actions that place extra items relative to a HUD target. Item i goes to the step data's
 * position plus additionalItemsOffset[i], or with no offset once the offsets run out. Three items
 * with two offsets puts the third item exactly on the target. GetActionData must return a
 * FUESearchItemStepData.
 */
namespace Match3Engine.FUE {
    using UnityEngine;

    public abstract class FUEShowUIAction : FUEAction {
        protected FUEShowUIAction() : base() { }

        protected override void ShowAdditionalItems() {
            base.ShowAdditionalItems();
            for (int i = 0; i < additionalItems.Count; i++) {
                var currentItem = additionalItems[i];
                var FUEData = GetActionData() as FUESearchItemStepData;
                var offset = Vector2.zero;

                if (i < FUEData.additionalItemsOffset.Count) {
                    offset = FUEData.additionalItemsOffset[i];
                }
                var newPos = FUEData.GetPosition() + offset;
                var FUEJournalPos = FUEController.fueInProgress.popup.transform.position;

                currentItem.transform.position = newPos;
            }
        }
    }

}
