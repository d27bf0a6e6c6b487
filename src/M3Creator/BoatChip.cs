/*
 * Keeps a boat chip's look in step with its attributes: attribute 0 picks the single visible image
 * and attribute 2 picks a rotation. Both values are clamped and written back after the base
 * handler has stored the raw text.
 */
using UnityEngine;

namespace M3Creator {
    public class BoatChip : BaseChip {
        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            if (attIndex == 0) {
                int tryVar = int.Parse(value);
                // Values outside 0..6 are clamped, e.g. 9 becomes 6 and only image 6 stays
                // visible.
                tryVar = Mathf.Clamp(tryVar, 0, 6);
                attributes[attIndex].attValue = tryVar.ToString();
                for (int i = 0; i < artRoot.imgs.Length; i++) {
                    artRoot.imgs[i].gameObject.SetActive(i == tryVar);
                }
            }
            if (attIndex == 2) {
                int tryVar = int.Parse(value);
                tryVar = Mathf.Clamp(tryVar, 1, 4);
                attributes[attIndex].attValue = tryVar.ToString();
                // The mapping is direction 1 to 270 degrees, 2 to 90, 3 to 180 and 4 to 0 about Z;
                // e.g. input 7 clamps to 4 and resets the rotation.
                switch (tryVar) {
                case 1:
                    transform.localEulerAngles = new Vector3(0, 0, 270);
                    break;
                case 2:
                    transform.localEulerAngles = new Vector3(0, 0, 90);
                    break;
                case 3:
                    transform.localEulerAngles = new Vector3(0, 0, 180);
                    break;
                case 4:
                    transform.localEulerAngles = Vector3.zero;
                    break;
                }
            }
        }
    }
}
