/*
 * Shows one of a colour bottle chip's images, chosen by the first number in attribute 0's
 * comma-separated value.
 */
using System;
using UnityEngine;

namespace M3Creator {
    public class ColorBottleChip : BaseChip {
        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            if (attIndex != 0) {
                return;
            }
            String[] attValArr = value.Split(',');
            int index;
            if (int.TryParse(attValArr[0], out index)) {
                // Values outside 0..6 are logged and leave the images unchanged, and a non-numeric
                // first item is ignored silently; e.g. "3,1" shows image 3 only.
                if (0 > index || index > 6) {
                    DebugConsole.LogError("Это значение должно быть в пределах от 0 до 6");
                    return;
                }

                for (int i = 0; i < artRoot.imgs.Length; i++) {
                    artRoot.imgs[i].gameObject.SetActive(false);
                }

                artRoot.imgs[index].gameObject.SetActive(true);
            }
        }
    }
}
