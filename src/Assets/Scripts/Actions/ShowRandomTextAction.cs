/*
 * Picks one BubbleStruct at random and shows its texts one by one in a dialogue bubble above the
 * named character. Each text stays up for its own duration. After the last text the action
 * finishes and hides the bubble. Update and ChangeBubbleText share _endTime and _currBubbleText to
 * step through the sequence.
 */
using Assets.Scripts.Actions;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Actions
{
    public class ShowRandomTextAction : ScActionBase
    {
        public string CharacterName = "Alice";

        public List<BubbleStruct> TextKeys = new List<BubbleStruct>() { new BubbleStruct() };

        /// <summary>
        /// The Time.time value at which the current text expires.
        /// </summary>
        private float _endTime;

        private int _randomBubble;

        /// <summary>
        /// Index of the next text to show within the chosen BubbleStruct.
        /// </summary>
        private int _currBubbleText;

        public override void Start()
        {
            base.Start();

            // The integer overload of Random.Range excludes its upper bound, so the index is 0 to
            // Count-1.
            _randomBubble = UnityEngine.Random.Range(0, TextKeys.Count);

            ChangeBubbleText();
        }

        public override void Finish()
        {
            base.Finish();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").dialogueBubble.Hide();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").dialogueBubble.Hide();
        }

        public override void Update()
        {
            // When the current text's time has passed, the next one is shown, or the action
            // finishes.
            if (_endTime < Time.time)
            {
                ChangeBubbleText();
            }
        }

        private void ChangeBubbleText()
        {
            // Example: with two texts, calls at index 0 and 1 show them, and the third call sees 2
            // >= 2 and finishes. The counter is reset for any later run.
            if (_currBubbleText >= TextKeys[_randomBubble].bubbleTexts.Count)
            {
                Finish();
                _currBubbleText = 0;
                return;
            }

            // The end time is set even if the character or window is missing, so the sequence
            // keeps its timing.
            _endTime = Time.time + TextKeys[_randomBubble].bubbleTexts[_currBubbleText].duration;

            var currCharacter = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(CharacterName);

            if (currCharacter != null)
            {
                var windowGameUi = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

                if (windowGameUi != null)
                {
                    // The key is looked up in the "Phrases" localization table, and then
                    // user-input placeholders are substituted.
                    string bubbleText = Language.Get(TextKeys[_randomBubble].bubbleTexts[_currBubbleText].key, "Phrases");
                    bubbleText = TextUtils.ReplaceDialogueTextByUserInput(bubbleText);
                    windowGameUi.dialogueBubble.Show(currCharacter, bubbleText, (int)GetPriorityWeight());
                }
            }

            _currBubbleText++;
        }
    }
}
