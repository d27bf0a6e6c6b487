/*
 * Shows one character line in the static CharacterDialog. It finishes when the dialog's animation
 * is no longer playing. Cut-scene mode and the dialogue panel are opened only if not already open,
 * so consecutive text actions reuse the same dialog. The action counts as one tracked step.
 */
using Assets.Scripts.Actions;

namespace Assets.Scripts.Actions
{
    public class ShowTextAction : ScActionBase
    {
        public string CharacterName;

        public string Text;

        public string DialogueId;

        public DialogueNamePosition NamePosition;

        private CharacterDialog _dialogueWindow;

        public override void Start()
        {
            base.Start();

            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");

            // If the dialog is already open from an earlier line, cut-scene mode is not reopened.
            if (!IsDialogueWindowOpened())
            {
                UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCutScene(ParentQuest != null);
            }

            if (!IsDialoguePanelShown())
            {
                _dialogueWindow.ShowDialoguePanel();
            }

            _dialogueWindow.ShowDialogText(CharacterName, Text, NamePosition);

            TrackStep(0);
        }

        public override void Update()
        {
            // The guard covers Update running before Start has fetched the dialog, or a dialog
            // without an animation.
            if (_dialogueWindow == null || _dialogueWindow.dialogueAnimation == null)
            {
                return;
            }

            // Completion needs no player input; it happens once the animation stops.
            if (!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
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

        private bool IsDialoguePanelShown()
        {
            return _dialogueWindow.IsDialoguePanelShown;
        }
    }
}
