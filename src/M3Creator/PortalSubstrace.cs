/*
 * Portal substrate that swaps between its first two images according to its first attribute. A
 * positive integer shows image 1, and zero or a negative number shows image 0.
 */
using UnityEngine;

namespace M3Creator
{
    public class PortalSubstrace : BaseSubstrate
    {
        public override void OnAttributeValueChanged(int attIndex, string value)
        {
            base.OnAttributeValueChanged(attIndex, value);

            int valt = 0;
            // Non-numeric values and other attribute indices leave the images as they were.
            if (attIndex == 0 && int.TryParse(value, out valt))
            {
                if (valt > 0)
                {
                    artRoot.imgs[0].gameObject.SetActive(false);
                    artRoot.imgs[1].gameObject.SetActive(true);
                }
                else
                {
                    artRoot.imgs[0].gameObject.SetActive(true);
                    artRoot.imgs[1].gameObject.SetActive(false);
                }
            }
        }
    }
}
