/*
 * Wall substrate that shows or hides the image at each attribute's index according to that
 * attribute's boolean value.
 */
using UnityEngine;

namespace M3Creator
{
    public class WallSubstrace : BaseSubstrate
    {
        public override void OnAttributeValueChanged(int attIndex, string value)
        {
            base.OnAttributeValueChanged(attIndex, value);
            artRoot.imgs[attIndex].gameObject.SetActive(bool.Parse(value));
        }
    }
}
