/*
 * Opens the "GameFUEDialog" for a stage, either at once or through the dialog queue. It can attach
 * EventFueParams that wrap a named special event. Outside the Production environment, the
 * disableGardenSceneFUE setting suppresses the dialog. Start always finishes right after trying to
 * open the dialog, so the action never waits for it to close. ForceFinish also opens it, so a
 * skipped action still shows the FUE.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Actions;

namespace Assets.Scripts.Actions
{
    public class ShowFUEAction : ScActionBase
    {
        /// <summary>
        /// Stage identifier handed to the dialog as a parameter.
        /// </summary>
        public string stageName;
        public bool immediately;
        [SerializeField]
        private string _specialEventName;
        private UIGameFUEWindow _fueWindow;

        public override void Start()
        {
            base.Start();

            var setting = ResourceManager.GetGeneralSettings();

            // The skip applies only to non-production builds that also have the disable flag on.
            if (setting.environment != GeneralSettings.Environment.Production && setting.disableGardenSceneFUE)
            {
                Finish();
                return;
            }

            ShowFUE();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            var setting = ResourceManager.GetGeneralSettings();
            if (setting.environment != GeneralSettings.Environment.Production && setting.disableGardenSceneFUE)
            {
                return;
            }
        
            ShowFUE();
        }

        public void ShowFUE()
        {
            FUEParams eventParams = null;
            // With an empty event name, eventParams stays null and the dialog opens without event
            // data.
            if (!string.IsNullOrEmpty(_specialEventName))
            {
                SpecialEventItem specialItemById = MonoSingleton<GameController>.Instance.SpecialEvents.GetSpecialItemById(_specialEventName);
                // A missing or unavailable event aborts the whole call, so no dialog opens at all.
                if (specialItemById == null || !specialItemById.IsAvailable())
                {
                    Debug.LogErrorFormat("special event with name {0} is absent or not available", _specialEventName);

                    return;
                }
                eventParams = new EventFueParams
                {
                    EventItem = specialItemById
                };
            }
            // Open shows the dialog right away; OpenInQueue waits its turn behind other queued
            // dialogs.
            if (immediately)
            {
                ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("GameFUEDialog", null, stageName, eventParams);
            }
            else
            {
                ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>("GameFUEDialog", null, stageName, eventParams);
            }
        }
    }
}
