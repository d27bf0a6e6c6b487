/*
 * Quest action that advances a named building to a progress skin, then finishes. Without a quest
 * timer this happens at once through the location controller. Otherwise the action starts the
 * parent quest's timer on that building, shows the progress skin and saves all storage.
 * ForceFinish runs the same build.
 */
using UnityEngine;
using Assets.Scripts.Actions;
using Assets.Scripts.Core;

namespace Assets.Scripts.Actions
{
    public class BuildingBuildAction : ScBuildingBase
    {
        public string ProgressSkin;
        public bool ignoreQuestTimer;

        public override void Start()
        {
            base.Start();
            Build();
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
            Build();
        }

        private void Build()
        {
            var building = Building;
            if (building != null)
            {
                // ignoreQuestTimer forces the immediate path even for a timed quest. A quest with
                // Duration 0 has no timer to wait for, so it also takes this path.
                if (ignoreQuestTimer || ParentQuest.Duration == 0)
                {
                    MonoSingleton<GameController>.Instance.Locations.ProgressBuilding(BuildingName, ProgressSkin);
                }
                else
                {
                    // Records which building the quest timer belongs to before the timer starts.
                    ParentQuest.TimedBuilding = BuildingName;
                    ParentQuest.StartTimer();
                    building.ChangeProgressSkin(ProgressSkin);
                    MonoSingleton<StorageController>.Instance.SaveAll();
                }
            }
        }
    }
}
