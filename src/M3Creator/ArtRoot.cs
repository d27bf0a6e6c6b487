using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    /// <summary>The images that draw an editor tile.</summary>
    public class ArtRoot : MonoBehaviour
    {
        public Image[] imgs = new Image[0];

        /// <summary>Shows the first image alone and returns it (null when there is none).</summary>
        protected Image EnableImage()
        {
            if (imgs.Length == 0)
                return null;
            for (var i = 0; i < imgs.Length; i++)
                imgs[i].gameObject.SetActive(i == 0);
            return imgs[0];
        }
    }
}
