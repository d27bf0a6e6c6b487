/*
 * Step data whose highlight position is the world-space centre of the HUD booster panel's target
 * element. It gets that point by applying TransformPoint to the element's rect centre.
 */
namespace Match3Engine.FUE {
    using UnityEngine;

    [System.Serializable]
    public class FUESearchBoosterPanelStepData : FUESearchItemStepData {
        public FUESearchBoosterPanelStepData() : base() { }

        public override Vector2 GetPosition() {
            var boosterPanel = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BoosterPanelTrans.TargetElement;
            return boosterPanel.TransformPoint(boosterPanel.rect.center);
        }
    }
}
