/*
 * Quest action that completes a timed build on a named building, refreshes its progress skin and
 * saves all storage, then finishes at once. ForceFinish does the same.
 */
using UnityEngine;

using Assets.Scripts.Actions;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Actions
{
    public class BuildingFinishAction : ScBuildingBase
    {
        public string ProgressSkin;

        public override void Start ()
        {
            base.Start();
            FinishTimedBuild();
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
          
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            FinishTimedBuild();
        }

        private void FinishTimedBuild()
        {
            var building = Building;

            if(building != null)
            {
                building.FinishTimedBuild();
                // Runs after FinishTimedBuild so the displayed skin reflects the state that call
                // leaves.
                building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                MonoSingleton<StorageController>.Instance.SaveAll();
            }
        }
    }
}
