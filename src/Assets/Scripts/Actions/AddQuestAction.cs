/*
 * Quest-adding action whose Start and Finish only defer to the base class; ForceFinish stops the
 * main camera from following its target and then runs Start.
 */
namespace Assets.Scripts.Actions
{
    public class AddQuestAction : ScActionBase
    {
        public string newQuestName;  

        public override void Start()
        {
            base.Start();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            var mainCamera = GameController.Instance.GetMainCamera();
            mainCamera.ResetTargetTransform();

            Start();
        }
    }
}
