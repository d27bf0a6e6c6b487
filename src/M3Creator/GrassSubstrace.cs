/*
 * Shows a grass substrate's level from attribute 0: level 1 shows image 0 and level 2 shows image
 * 1.
 */
namespace M3Creator {
    public class GrassSubstrace : BaseSubstrate {
        public override void OnAttributeValueChanged(int attIndex, string value) {
            base.OnAttributeValueChanged(attIndex, value);
            int tryVar;
            if (attIndex == 0 && int.TryParse(value, out tryVar)) {
                // Any other value is still stored by the base call but leaves both images as they
                // were.
                if (tryVar == 1) {
                    artRoot.imgs[0].gameObject.SetActive(true);
                    artRoot.imgs[1].gameObject.SetActive(false);
                } else if (tryVar == 2) {
                    artRoot.imgs[0].gameObject.SetActive(false);
                    artRoot.imgs[1].gameObject.SetActive(true);
                }
            }
        }
    }
}
