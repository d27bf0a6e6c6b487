/*
 * Shows a ground chip's level, taken from attribute 0 and clamped to 1..2, as the number of
 * visible images; _groundLevel keeps the last value applied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
    public class GroundChip : BaseChip {
        private int _groundLevel = 1;

        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            int tryVar;
            if (attIndex == 0 && int.TryParse(attributes[attIndex].attValue, out tryVar)) {
                _groundLevel = Mathf.Clamp(tryVar, 1, 2);
                attributes[attIndex].attValue = _groundLevel.ToString();
                for (int i = 0; i < artRoot.imgs.Length; i++) {
                    // e.g. level 2 shows images 0 and 1, while level 1 shows only image 0.
                    artRoot.imgs[i].gameObject.SetActive(_groundLevel > i);
                }
            }
        }
    }
}
