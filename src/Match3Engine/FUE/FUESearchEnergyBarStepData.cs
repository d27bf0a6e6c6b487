namespace Match3Engine.FUE {
    using UnityEngine;

    [System.Serializable]
    public class FUESearchEnergyBarStepData : FUESearchItemStepData {

        public FUESearchEnergyBarStepData() : base() {

        }

        public override Vector2 GetPosition() {
            var eneryBar = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnergyBarSlider.rainbow;
            return eneryBar.TransformPoint(eneryBar.rect.center);
        }
    }
}
