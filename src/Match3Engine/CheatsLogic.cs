/*
 * Developer cheat panel for the match-3 scene. Start keeps it only when cheat mode is on outside
 * Production and otherwise destroys the whole object. The generate methods place a power-up either
 * on the slot the player has selected or, failing that, on a random slot that passes the session
 * logic's condition. The rest wire UI to game speed, to the M3Creator editor, to forced level
 * finish and to level switching.
 */
using System;
using Core.InputModule.GameHandlers;
using Match3Level;
using M3Creator;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;
using Assets.Scripts.Core;

namespace Match3Engine {

    public class CheatsLogic : MonoBehaviour {

        [SerializeField, Header("Dev")]
        private GameObject devPanel;

        [SerializeField]
        private Slider speedSlider;

        [SerializeField]
        private Toggle settingsBut;

        [SerializeField]
        private InputField inpLevel;

        public Button FinishButton;

        private GameObject _m3Creator;

        void Start() {
            // Both the CheatMode setting and a non-Production environment are required.
            var isCheat = ResourceManager.GetGeneralSettings().CheatMode && ResourceManager.GetGeneralSettings().environment != GeneralSettings.Environment.Production;
            devPanel.gameObject.SetActive(false);

            if (isCheat)
            {
                // The settings toggle shows and hides the dev panel, and the slider starts at the
                // current time scale.
                settingsBut.onValueChanged.AddListener(devPanel.SetActive);
                speedSlider.value = Time.timeScale;

                FinishButton.gameObject.SetActive(isCheat);
                InitM3Creator();
            }
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// The selected slot is used only when forceRandom is false, a slot is selected and it
        /// passes RandomSlotForBombCondition. Its chip is hidden, the visitor is deactivated and a
        /// "Bomb_Rocket" chip is created there with the given power. In every other case a random
        /// qualifying chip is replaced.
        /// </summary>
        internal BombRocket CheatGenerateBombRocket(int power, bool forceRandom = false) {
            DefaultHandlerVisitor visitor = ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>();

            Slot selectedSlot = null;
            if (visitor != null) {
                selectedSlot = visitor.GetSelectedSlot();
            }

            if (!forceRandom && selectedSlot && SessionAssistant.logic.RandomSlotForBombCondition(selectedSlot)) {
                selectedSlot.GetChip().HideChip();
                ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>().OnDeactivate();
                var bomb = FieldAssistant.Instance.GetNewChip<BombRocket>("Bomb_Rocket", selectedSlot);
                bomb.Initialize(power);
                return bomb;
            }

            return FieldAssistant.Instance.ReplaceRandomChipToBombRocket(SessionAssistant.logic.RandomSlotForBombCondition, power);
        }

        internal Bomb CheatGenerateBomb(int bombPower, bool forceRandom = false) {
            DefaultHandlerVisitor visitor = ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>();
            Slot selectedSlot = null;
            if (visitor != null) {
                selectedSlot = visitor.GetSelectedSlot();
            }

            if (!forceRandom && selectedSlot && SessionAssistant.logic.RandomSlotForBombCondition(selectedSlot)) {
                selectedSlot.GetChip().HideChip();
                ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>().OnDeactivate();

                // The prefab name carries the power, so bombPower 2 requests "Bomb_R2".
                var bomb = FieldAssistant.Instance.GetNewChip<Bomb>("Bomb_R" + bombPower, selectedSlot);
                return bomb;
            }
            return FieldAssistant.Instance.ReplaceRandomChipToPowerup(bombPower, SessionAssistant.logic.RandomSlotForBombCondition);
        }

        /// <summary>
        /// Same selected-or-random placement as the bomb methods, but with the rainbow condition
        /// and no forceRandom option.
        /// </summary>
        internal void CheatGenerateRainbow() {
            DefaultHandlerVisitor visitor = ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>();
            Slot selectedSlot = null;
            if (visitor != null) {
                selectedSlot = visitor.GetSelectedSlot();
            }

            if (selectedSlot && SessionAssistant.logic.RandomSlotForRainbowCondition(selectedSlot)) {
                selectedSlot.GetChip().HideChip();
                ControlAssistant.Instance.GetCurrentVisitor<DefaultHandlerVisitor>().OnDeactivate();
                var rainbow = FieldAssistant.Instance.GetNewChip<Rainbow>("Rainbow", selectedSlot);
            }
            else
                FieldAssistant.Instance.ReplaceRandomChipToRainbow(SessionAssistant.logic.RandomSlotForRainbowCondition);
        }

        public void OnGameSpeedChanged(float value) {
            Time.timeScale = value;
            // The handle label shows the slider value, which is the value just applied to the time
            // scale.
            speedSlider.handleRect.GetComponentInChildren<Text>().text = speedSlider.value.ToString();
        }

        /// <summary>
        /// Loads the editor prefab from the "m3creator" bundle and does nothing if it is absent. It
        /// instantiates the prefab once under LevelLoadController, starts it hidden and hooks its
        /// close button to CloseM3Creator.
        /// </summary>
        void InitM3Creator()
        {
            GameObject prefab = AssetBundlesLoader.Instance.GetBundleAssetByName<GameObject>("m3creator", "M3Creator", true);

            if (prefab == null)
                return;

            if (_m3Creator == null)
			{
                _m3Creator = Instantiate(prefab, LevelLoadController.Instance.transform);
			}

            _m3Creator.SetActive(false);
            M3CreatorController.Instance.closeB.onClick.AddListener(CloseM3Creator);
        }

        public void OpenM3Creator()
        {
            if (_m3Creator == null)
                return;

            // Opening the editor hides the match-3 object and the slot folder, and CloseM3Creator
            // restores both.
            _m3Creator.SetActive(true);
            LevelLoadController.Instance.match3GameObject.gameObject.SetActive(false);
            FieldAssistant.Instance.slotFolder.SetActive(false);
        }

        public void CloseM3Creator()
        {
            if (_m3Creator == null)
                return;

            _m3Creator.SetActive(false);
            LevelLoadController.Instance.match3GameObject.gameObject.SetActive(true);
            FieldAssistant.Instance.slotFolder.SetActive(true);
        }

        public void ForceFinishlevel()
        {
            SessionAssistant.Instance.FinishLevel();
            // Ends the level, then runs the session logic's finish routine on SessionAssistant
            // with true.
            SessionAssistant.Instance.StartCoroutine(SessionAssistant.logic.FinishLevelRoutine(true));
        }
        public void ChangeLevel()
        {
            int level;
            if (String.IsNullOrEmpty(inpLevel.text) || !Int32.TryParse(inpLevel.text, out level))
                return;

            // The parsed level is clamped to 0 through playableLevelsLimit, so input 900 with a
            // limit of 500 loads level 500.
            level = Mathf.Clamp(level, 0, ResourceManager.GetGameSettings().playableLevelsLimit);

            MonoSingleton<StorageController>.Instance.Progress.Match3Level = level;

            // The level is finished and the session ended before the new level loads, and the
            // stored progress is already set to it.
            SessionAssistant.Instance.FinishLevel();
            SessionAssistant.Instance.EndSession();
            LevelLoadController.Instance.LoadLevel(level);
            FieldCamera.Instance.ShowField();
        }
    }
}
