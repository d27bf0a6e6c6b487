/*
 * Quest action that fetches the static character dialog from the dialog manager and swaps one
 * named dialogue object's sprite to the given name and type. It then finishes at once.
 */
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class ChangeDialogueSpriteAction : ScActionBase
    {
        public string dialogueObjectName;
        public string spriteName;
        public DialogueGameObjectSpriteType spriteType;

        private CharacterDialog _dialogueWindow;

        public override void Start()
        {
            base.Start();
            _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>(
                    "CharacterDialog");
            _dialogueWindow.ChangeDialogueSprite(dialogueObjectName, spriteType, spriteName);
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
