/*
 * Keeps a per-character list of action file names and can queue them all again on that character's
 * AI, in the order they were added.
 */
using System.Collections.Generic;

namespace Assets.Scripts.AI
{
    public class AIActions
    {
        public Dictionary<string, List<string>> ActionsPool = new Dictionary<string, List<string>>();

        /// <summary>
        /// Creates the character's list on first use and ignores a file already in it, so each file
        /// is queued once per ReplayActions call.
        /// </summary>
        public void AddActionsToPool(string characterName, string fileName)
        {
            if (!ActionsPool.ContainsKey(characterName))
				ActionsPool.Add(characterName, new List<string>());
			if (!ActionsPool[characterName].Contains(fileName))
				ActionsPool[characterName].Add(fileName);
        }

        public void ReplayActions(string characterName)
        {
            if (ActionsPool.ContainsKey(characterName))
            {
                var character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);
                var ai = character.CharacterAI;

                // Nothing is queued for a character that has no AI.
                if (ai == null) return;

                foreach (string file in ActionsPool[characterName])
                {
					ai.AddActionStage(file, false);
                }
            }
        }
    }
}
