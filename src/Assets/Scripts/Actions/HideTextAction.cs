/*
 * Hides the character speech bubble and the dialogue panel, then stays running. Update polls the
 * panel's animation on each tick and calls Finish once it is no longer playing.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class HideTextAction : ScActionBase
    {
        private CharacterDialog _dialogueWindow;

        public override void Start()
        {
            base.Start();

            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
            _dialogueWindow.DialogueBubble.Hide();
            _dialogueWindow.HideDialoguePanel(false);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            // The window is fetched again here, so this step works even if Start never set the
            // field.
            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");

            // Unlike Start, hiding is skipped when the window is not open.
            if (_dialogueWindow.IsOpened)
            {
                _dialogueWindow.DialogueBubble.Hide();
                _dialogueWindow.HideDialoguePanel(false);
            }
        }

        public override void Update()
        {
            if (!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
            {
                Finish();
            }
        }

        private bool IsDialogueWindowOpened()
        {
            return _dialogueWindow.IsOpened;
        }
    }
}
