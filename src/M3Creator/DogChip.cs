/*
 * Toggles a dog chip between two images from the boolean attribute 1: false shows image 0 and true
 * shows image 1. bool.Parse throws on any other text.
 */
using UnityEngine;

namespace M3Creator {
    public class DogChip : BaseChip {
        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            if (attIndex == 1) {
                bool attVal = bool.Parse(value);

                artRoot.imgs[0].gameObject.SetActive(!attVal);
                artRoot.imgs[1].gameObject.SetActive(attVal);
            }
        }
    }
}
