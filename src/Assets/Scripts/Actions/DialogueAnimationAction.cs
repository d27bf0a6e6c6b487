/*
 * Plays an animation on a named object inside the static "CharacterDialog" window, using the given
 * action type and value. The action stays active until the dialog reports that this object's
 * animation has stopped.
 */
using JetBrains.Annotations;

namespace Assets.Scripts.Actions
{
    public class DialogueAnimationAction : ScActionBase
    {
        public string dialogueObjectName;
        public DialogueObjectActionType type;
        public string actionValue;

        [CanBeNull]
        private CharacterDialog _dialogueWindow;

        public override void Start()
        {
            base.Start();

            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
            _dialogueWindow.PlayDialogueAnimation(dialogueObjectName, type, actionValue);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // Polled each frame. The action finishes on the first Update in which the dialog
            // reports the named object as not animating.
            if (!_dialogueWindow.IsAnimationPlaying(dialogueObjectName))
                Finish();
        }
    }
}
