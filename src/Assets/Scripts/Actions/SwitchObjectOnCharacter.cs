/*
 * A scripted action that shows or hides the AnimationObjectsActivator entries named objectName on
 * the character found by characterName. It does this when started, then finishes at once, and
 * again when force-finished, so a skipped action still leaves the object in its target state.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class SwitchObjectOnCharacter : ScActionBase
    {
        [SerializeField]
        private string objectName;
        [SerializeField]
        private bool isActive;
        [SerializeField]
        private string characterName = "Alice";

        public override void Start()
        {
            base.Start();
            SwitchObjectState();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SwitchObjectState();
        }

        public void SwitchObjectState()
        {
            var character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);
            if (character != null)
            {
                AnimationObjectsActivator animationObjects = character.GetComponent<AnimationObjectsActivator>();
                if (animationObjects != null)
                {
                    // Every entry with a matching name is set, and entries with other names are
                    // left as they are. If the character or its activator is missing, nothing
                    // changes.
                    for (int i = 0; i < animationObjects.animObjects.Length; i++)
                    {
                        if (animationObjects.animObjects[i].animName == objectName)
                        {
                            if (isActive)
                            {
                                animationObjects.animObjects[i].gObject.SetActive(true);
                            }
                            else
                            {
                                animationObjects.animObjects[i].gObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }
}
