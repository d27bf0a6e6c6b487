/*
 * Enters cut-scene mode on the game UI when started, then completes on the first Update that finds
 * the static CharacterDialog open. It counts as one tracked step, recorded both on start and on
 * forced finish. Update relies on Start having fetched the dialog.
 */
namespace Assets.Scripts.Actions
{
    public class ShowCutSceneAction : ScActionBase
    {
        private CharacterDialog _dialogueWindow;

        public override void Start()
        {
            base.Start();

            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");

            // The flag tells the UI whether this action runs inside a quest.
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCutScene(ParentQuest != null);
            TrackStep(0);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // This is checked every frame, so the action ends on the first frame the dialog
            // reports open.
            if (_dialogueWindow.IsOpened)
            {
                Finish();
            }
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            TrackStep(0);
        }

        public override int GetStepsCount()
        {
            return 1;
        }

        private bool IsDialogueWindowOpened()
        {
            return _dialogueWindow.IsOpened;
        }

        private void OnDialogueWindowCallback(PopupCallbackParameters obj)
        {
        }
    }
}
