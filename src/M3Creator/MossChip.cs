/*
 * Shows one of a moss chip's images, chosen by attribute 1 clamped to 1..2, and leaves image 0 as
 * it is.
 */
using UnityEngine;

namespace M3Creator {
    public class MossChip : BaseChip {
        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            int tryVar;
            if (attIndex == 1 && int.TryParse(value, out tryVar)) {
                tryVar = Mathf.Clamp(tryVar, 1, 2);
                attributes[attIndex].attValue = tryVar.ToString();
                // The loop starts at 1, so image 0 is never hidden; e.g. value 5 clamps to 2 and
                // shows image 2.
                for (int i = 1; i < artRoot.imgs.Length; i++) {
                    artRoot.imgs[i].gameObject.SetActive(false);
                }

                artRoot.imgs[tryVar].gameObject.SetActive(true);
            }
        }
    }
}
