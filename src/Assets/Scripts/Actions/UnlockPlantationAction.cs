/*
 * Unlocks a plant and refreshes its plantation as a cutscene action step. Both a normal start and
 * a forced finish apply the unlock, so skipping the action still leaves the plantation unlocked.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class UnlockPlantationAction : ScActionBase
    {
        public string plantationId;

        public override void Start()
        {
            base.Start();
            UnlockPlantation();
            // The unlock is instant, so the action completes in the same call that starts it.
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            UnlockPlantation();
        }

        private void UnlockPlantation()
        {
            var plantElement = GameController.Instance.MagicBox.GetPlantElementByName(plantationId);
            var plantation = GameController.Instance.Plantation.GetPlantationById(plantationId);

            // Both the plant data and the scene plantation must exist under the same id, or
            // nothing changes.
            if (plantElement == null || plantation == null)
                return;

            // Unlocking has to come before the refresh, because RefreshPlantation only wires up
            // plantations whose plant element is unlocked.
            GameController.Instance.Plantation.UnlockPlantation(plantElement);
            GameController.Instance.Plantation.RefreshPlantation(plantation);
        }
    }
}
