using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    /// <summary>
    /// Puts a character into the scene at characterPosition, with its AI running or paused, and
    /// keeps it in the saved characters.
    /// </summary>
    public class AddCharacterAction : ScActionBase
    {
        public string characterName;
        public string characterSkin;
        public Vector3 characterPosition;
        public bool AIEnabled;

        public override void Start()
        {
            base.Start();
            AddCharacter();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            AddCharacter();
        }

        private void AddCharacter()
        {
            var character = MonoSingleton<GameController>.Instance.Characters.CreateCharacterInScene(characterName, characterPosition, new Vector3(0, 180, 0), AIEnabled, characterSkin);
            if (character == null)
                return;
            if (character.CharacterAI != null)
                character.CharacterAI.Pause(!AIEnabled);
            MonoSingleton<StorageController>.Instance.AddCharactersInCache(character);
        }
    }
}
