/*
 * Quest action that makes a building customizable, optionally applies a chosen skin, and opens the
 * customization window. The step finishes only when the window's close callback runs, which first
 * starts the quest timer for timed quests. Progress is tracked as two steps, 0 when the window
 * opens and 1 on finish. ForceFinish runs Customize again, which also opens the window, and tracks
 * both steps at once.
 */
using UnityEngine;
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;
using Assets.Scripts.Core;

namespace Assets.Scripts.Actions
{
    public class BuildingCustomizeAction : ScBuildingBase
    {

        public bool setSkinCustomizeable = false;
        public bool freeCustomization = true;
        public string skinName = "Var_1";

        public override void Start ()
        {
            base.Start();              
            
            Customize();
            TrackStep(0);
        }

        public override void Finish()
        {
            base.Finish();
            TrackStep(1);
        }

        public override void Update()
        {
          
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Customize();
            TrackStep(0);
            TrackStep(1);
        }

        /// <summary>
        /// Matches the two step indices, 0 and 1, that this action reports through TrackStep.
        /// </summary>
        public override int GetStepsCount()
        {
            return 2;
        }

        /// <summary>
        /// Close callback handed to the window in Customize. The timer is started and saved before
        /// the step is marked finished.
        /// </summary>
        void OnCustomizationWindowClosed(PopupCallbackParameters obj)
        {
            StartQuestTimer();
            Finish();
        }

        void Customize()
        {
            var building = Building;

            if (building != null)
            {
                //Check if this building already customizable
                if (building.CurrentState != global::Building.State.Customizeable)
                {
                    building.MakeCustomizeable();
                    building.ChangeCustomizeSkin(GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
                }
                
                //Check should we change skin of the building now
                if (setSkinCustomizeable)
                {
                    building.ChangeCustomizeSkin(skinName, BuildingTransitionType.MakeCustomizable);
                }

                // A null quest id goes to the window and its source parameters when the action has
                // no parent quest.
                string questId = ParentQuest == null ? null : ParentQuest.Id;
                UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindow(building,
                    OnCustomizationWindowClosed, freeCustomization, questId, null, new SourceParameters
                    {
                        sourceId = "quest",
                        sourceTypeId = questId
                    });
                MonoSingleton<StorageController>.Instance.SaveAll();
            }
        }

        void StartQuestTimer()
        {
            // No timer starts without a parent quest or once that quest is complete.
            if (ParentQuest == null || ParentQuest.Status == Quest.State.Complete)
            {
                return;
            }
            var building = Building;

            // Only quests with a positive Duration are timed. The building then switches to its
            // progress skin and everything is saved.
            if (building != null && ParentQuest.Duration > 0)
            {
                ParentQuest.TimedBuilding = BuildingName;
                ParentQuest.StartTimer();
                building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                MonoSingleton<StorageController>.Instance.SaveAll();
            }
        }

        private BuildingSkinOption GetDefaultCustomizeSkin()
        {
            return Building.GetDefaultCustomizeSkin();
        }
    }
}
