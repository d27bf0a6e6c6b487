/*
 * Changes the state of the named building's interior icon on the game UI. It runs on Start, which
 * then finishes, and also on forced finish, so skipping still applies the change.
 */
using Assets.Scripts.Actions;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class SwitchInterior : ScActionBase
    {
        public bool isFront;
        public string buildName = string.Empty;
        public override void Start()
        {
            base.Start();
            SwitchInteriorState();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SwitchInteriorState();
        }

        private void SwitchInteriorState()
        {
            // The icon receives the inverse of isFront.
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").iconsContainer.GetInteriorIcon(buildName).ChangeState(!isFront);
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
