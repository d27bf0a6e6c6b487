/*
 * Tutorial action that highlights one HUD element, the x3 score or the tournament points display,
 * chosen in the step data. PlayAction disables the HUD buttons and masks the element's centre at a
 * size derived from the board scale. It then shows the popup at its first configured position and
 * finishes. The step ends when the popup closes or the condition's timeout passes.
 */
namespace Match3Engine.FUE {
    using Assets.Scripts.Cutscene;
    using System.Collections;
    using UnityEngine;

    [NodeGroup("Action")]
    public class FUEMatch3UIElementAction : FUEAction {
        [SerializeField]
        protected FUESearchUIElementStepData data;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public FUEMatch3UIElementAction() : base() { }
        
        public override FUEBaseStepData GetActionData() {
            return data;
        }

        public override FUECondition GetActionFinishCondition() {
            return condition;
        }

        public override IEnumerator PlayAction()
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisableButtons();
            var scale = data.GetScale();

            var pos = data.GetPosition();
            this.ShowMask(data.maskProperties, pos, scalePerSecond: 0, startScale: 1, endScale: 2 * scale, radius: scale, boardingOffset: 1);
            this.ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            yield break;
        }
    }

    [System.Serializable]
    public class FUESearchUIElementStepData : FUESearchItemStepData {
        public enum Match3UIElements {
            None,
            X3Score,
            TournamentPoints
        }

        /// <summary>
        /// Selects which HUD element GetPosition resolves. None yields the zero vector.
        /// </summary>
        public FUESearchUIElementStepData.Match3UIElements match3UIElementType;

        public FUESearchUIElementStepData() : base() { }

        /// <summary>
        /// Looks up the chosen element's RectTransform and converts its local rect centre to a
        /// world point with TransformPoint. For None, or any value without a case, trans stays null
        /// and Vector2.zero is returned.
        /// </summary>
        public override Vector2 GetPosition() {
            var pos = Vector2.zero;
            RectTransform trans = null;
            switch (match3UIElementType) {
                case FUESearchUIElementStepData.Match3UIElements.X3Score:
                    trans = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().x3Score.GetComponent<RectTransform>();
                    break;
                case FUESearchUIElementStepData.Match3UIElements.TournamentPoints:
                    trans = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ProgressPanel.TournamentPoints.GetComponent<RectTransform>();
                    break;
            }
            if (trans != null) {
                pos = trans.TransformPoint(trans.rect.center);
            }
            return pos;
        }
    }


}
