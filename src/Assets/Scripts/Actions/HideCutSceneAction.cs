/*
 * Ends a cutscene. It hides the character dialog's bubble and cutscene, resets the main camera
 * target at Default priority and unfreezes it, hides the GameUI cutscene, and tracks step 0. The
 * action waits until the dialog reports it is closed, and Finish then shows the GameUI default
 * panel. ForceFinish runs the same hide and panel steps directly.
 */
using JetBrains.Annotations;

namespace Assets.Scripts.Actions
{
    public class HideCutSceneAction : ScActionBase
    {
        [CanBeNull]
        private CharacterDialog _dialogueWindow;
        
        public override void Start()
        {
            base.Start();

            HideCutScene();
        }

        public override void Finish()
        {
            ShowGameUIDefaultPanel();
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            HideCutScene();
            ShowGameUIDefaultPanel();
        }

        public override void Update()
        {
            // Polled each frame until the dialog is no longer open.
            if (!_dialogueWindow.IsOpened)
                Finish();
        }

        /// <summary>
        /// One step, matching the single TrackStep(0) in HideCutScene.
        /// </summary>
        public override int GetStepsCount()
        {
            return 1;
        }

        private void HideCutScene()
        {
            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
            _dialogueWindow.DialogueBubble.Hide();
            _dialogueWindow.HideCutScene();

            CameraController camera = GameController.Instance.GetMainCamera();
            // The camera is reset before being unfrozen, so it is released with its default
            // target.
            camera.ResetTargetTransform(CameraController.CommandPriority.Default);
            camera.IsFreezed = false;

            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideCutScene();
            TrackStep(0);
        }

        private void ShowGameUIDefaultPanel()
        {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowDefaultPanel();
        }
    }
}
