/*
 * Quest action that shows the game window's blackout screen with a localized text key. It finishes
 * once Duration seconds plus the screen's fade time have passed.
 */
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;
using CharacterSystem;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class BlackoutScreenAction: ScActionBase
    {
        public string TextKey;
        public int Duration;

        private UIBlackoutScreen _blackoutScreen;
        private float _endTime;

        public override void Start()
        {
            base.Start();

            _endTime = float.MaxValue;
            var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            _blackoutScreen=gameWindow.blackoutScreen;

            // For example, Duration 3 with animDuration 1, started at time 10, finishes on the
            // first frame after time 14.
            _endTime = Time.time + Duration + _blackoutScreen.animDuration;

            _blackoutScreen.Show(TextKey);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            if (_endTime < Time.time)
            {
                Finish();
            }
        }

    }
}
