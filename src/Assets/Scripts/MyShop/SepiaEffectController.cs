/*
 * Sets a sepia shader value on a set of UI images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MyShop
{
    public class SepiaEffectController : MonoBehaviour
    {
        [SerializeField] private Image[] _targetImages;

        public void SetApplied(bool isEnabled)
        {
            int intensity = isEnabled ? 1 : 0;
            foreach (Image targetImage in _targetImages)
            {
                // Each call copies the image's current material before setting _SepiaIntensity (1
                // on, 0 off), so images sharing the source material are left unchanged.
                Material newMat = Instantiate(targetImage.material);
                newMat.SetFloat("_SepiaIntensity", intensity);
                targetImage.material = newMat;
            }
        }
    }
}
