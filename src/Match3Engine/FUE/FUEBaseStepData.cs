/*
 * Base serialized data for a tutorial step's popup and mask, with a helper that sizes highlights
 * to the board.
 */
namespace Match3Engine.FUE {
    using System.Collections.Generic;
    using UnityEngine;
    [System.Serializable]
    public abstract class FUEBaseStepData {
        public string popupTextKey;
        public List<Vector2> popupShownPositions;
        public Vector2 popupHidePositions;
        public FUEMaskProperties maskProperties;

        protected FUEBaseStepData() { }

        /// <summary>
        /// Measures the screen distance from the world origin to the point offset by slotOffset on
        /// every axis. It converts that distance to HUD canvas units by the width ratio, then
        /// divides by 135. Example: 270 pixels, with a canvas and screen both 1080 wide, gives 2.
        /// </summary>
        public virtual float GetScale()
        {
            var slotCenterPos = FieldCamera.WorldToScreenPoint(Vector3.one * MonoSingleton<FieldAssistant>.Instance.slotOffset);
            var zeroPos = FieldCamera.WorldToScreenPoint(Vector3.zero);

            var dist = Vector3.Distance(slotCenterPos, zeroPos);

            var rt = MonoSingleton<LevelLoadController>.Instance.HUDCanvas.transform as RectTransform;
            Vector2 scale = new Vector2(rt.sizeDelta.x / Screen.width, rt.sizeDelta.y / Screen.height);

            return dist * scale.x / 135.0f;
        }
    }
}
