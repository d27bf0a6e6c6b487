/*
 * Hides the GameUI window's blackout screen and finishes once that screen's GameObject is
 * inactive.
 */
namespace Assets.Scripts.Actions
{
    public class HideBlackoutScreenAction : ScActionBase
    {
        private UIBlackoutScreen _blackoutScreen;
        
        public override void Start()
        {
            base.Start();
            
            _blackoutScreen = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").blackoutScreen;
            _blackoutScreen.Hide();
        }
        
        public override void Finish()
        {
            base.Finish();
        }
        
        public override void Update()
        {
            // Polled each frame until the hide has deactivated the screen.
            if (!_blackoutScreen.gameObject.activeSelf)
                Finish();
        }

        /// <summary>
        /// Fetches the screen anew, since Start may not have run before a forced finish.
        /// </summary>
        public override void ForceFinish()
        {
            _blackoutScreen = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").blackoutScreen;
            _blackoutScreen.Hide();
        }
    }
}
