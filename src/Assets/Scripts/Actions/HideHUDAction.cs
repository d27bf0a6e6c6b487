/*
 * Hides the game HUD at once through the "GameUI" window and finishes within the same Start call.
 */
namespace Assets.Scripts.Actions
{
    public class HideHUDAction : ScActionBase
    {
        public override void Start()
        {
            base.Start();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD(UIAnimationMode.Immediate);
            Finish();
        }
    }
}
