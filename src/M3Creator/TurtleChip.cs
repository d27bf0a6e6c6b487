/*
 * Flips a turtle chip's first image horizontally from attribute 1: the exact text "true" keeps
 * normal scale, and anything else mirrors it on X.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
	public class TurtleChip : BaseChip {
		public override void OnAttributeValueChanged(int attIndex, string value) {
			base.OnAttributeValueChanged(attIndex, value);
			if (attIndex == 1) {
				artRoot.imgs[0].rectTransform.localScale = GetAttributeByIndex(attIndex).attValue.Equals("true") ? Vector3.one : new Vector3(-1f, 1f, 1f);
			}
		}
	}
}
