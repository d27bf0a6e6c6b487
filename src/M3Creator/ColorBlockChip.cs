/*
 * Shows a colour block chip's state: attribute 0 (0..5) sets how many images are visible, and
 * attribute 1 (1..2) sets how many child images under the image at that index are shown. Every
 * edit re-applies attribute 1 using the last attribute 0 value, held in _blockCol.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator {
	public class ColorBlockChip : BaseChip {

		private int _blockCol = 0;
		private int _block = 0;
		public override void OnAttributeValueChanged(int attIndex, string value) {
			base.OnAttributeValueChanged(attIndex, value);
			int tryVar;
			if (attIndex == 0 && int.TryParse(attributes[attIndex].attValue, out tryVar)) {
				_blockCol = Mathf.Clamp(tryVar, 0, 5);
				attributes[attIndex].attValue = _blockCol.ToString();
				for (int i = 0; i < artRoot.imgs.Length; i++) {
					// e.g. value 2 shows images 0, 1 and 2.
					artRoot.imgs[i].gameObject.SetActive(_blockCol >= i);
				}
			}

			FixExtraLines();
		}

		private void FixExtraLines() {
			int tryVar;
			if (int.TryParse(attributes[1].attValue, out tryVar)) {
				_block = Mathf.Clamp(tryVar, 1, 2);
				attributes[1].attValue = _block.ToString();
				Image[] allImg = artRoot.imgs[_blockCol].GetComponentsInChildren<Image>(true);
				// Element 0 is the image itself, so the loop starts at 1: block 1 shows element 1
				// only, and block 2 shows elements 1 and 2.
				for (int i = 1; i < allImg.Length; i++) {
					allImg[i].gameObject.SetActive(_block > i - 1);
				}
			}
		}
	}
}
