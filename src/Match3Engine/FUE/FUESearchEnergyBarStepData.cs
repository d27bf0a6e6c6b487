/*
 * Step data whose highlight position is the world-space centre of the HUD energy bar's rainbow
 * rect. It gets that point by applying TransformPoint to the rect centre.
 */
namespace Match3Engine.FUE {
    using UnityEngine;

    [System.Serializable]
    public class FUESearchEnergyBarStepData : FUESearchItemStepData {

        public FUESearchEnergyBarStepData() : base() {

        }

        public override Vector2 GetPosition() {
            var energyBar = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnergyBarSlider.rainbow;
            return energyBar.TransformPoint(energyBar.rect.center);
        }
    }
}
