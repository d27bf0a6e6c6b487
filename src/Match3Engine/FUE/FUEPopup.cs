using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine.FUE
{
    /// <summary>
    /// The match-3 tutorial overlay: a text panel that slides in, a circle or rectangle highlight
    /// and a root for a step's extra items. Its closing (a tap, or hiding) is reported through
    /// onClose and its button through onComplete.
    /// </summary>
    public class FUEPopup : MonoBehaviour
    {
        private const float SLOT_CANVAS_SIZE = 135f;

        public Transform root;
        public RectTransform panel;
        public TMP_Text textElement;
        public RectTransform circleMask;
        public RectTransform rectangleMask;
        public float moveDuration = 0.3f;

        public UnityAction onClose;
        public UnityAction onComplete;

        /// <summary>
        /// The panel slides from hidePosition to shownPosition showing the localized text.
        /// </summary>
        public void Show(Vector2 shownPosition, Vector2 hidePosition, string textKey)
        {
            gameObject.SetActive(true);
            panel.gameObject.SetActive(true);
            textElement.text = Language.Get(textKey, "FUE");
            panel.anchoredPosition = hidePosition;
            panel.DOAnchorPos(shownPosition, moveDuration);
        }

        /// <summary>
        /// Puts the highlight on position, radius slots wide (times boardingOffset), and grows it
        /// from startScale to endScale at scalePerSecond; with 0 it takes endScale at once.
        /// </summary>
        public void ShowMask(FUEMaskProperties properties, Vector3 position, float scalePerSecond, float startScale, float endScale, float radius, float boardingOffset)
        {
            gameObject.SetActive(true);
            RectTransform mask = properties.rectangle ? rectangleMask : circleMask;
            (properties.rectangle ? circleMask : rectangleMask).gameObject.SetActive(false);
            mask.gameObject.SetActive(true);

            mask.position = position + (Vector3)properties.offset;
            mask.sizeDelta = properties.size * SLOT_CANVAS_SIZE * radius * boardingOffset;

            Vector3 mirror = new Vector3(properties.mirrorX ? -1f : 1f, properties.mirrorY ? -1f : 1f, 1f);
            if (scalePerSecond > 0f)
            {
                mask.localScale = mirror * startScale;
                mask.DOScale(mirror * endScale, Mathf.Abs(endScale - startScale) / scalePerSecond);
            }
            else
            {
                mask.localScale = mirror * endScale;
            }
        }

        /// <summary>
        /// Hides panel and highlight; a close not yet reported (no tap) is reported now, and the
        /// step's handlers are dropped.
        /// </summary>
        public void Hide()
        {
            panel.gameObject.SetActive(false);
            circleMask.gameObject.SetActive(false);
            rectangleMask.gameObject.SetActive(false);
            onComplete = null;
            OnPopupClick();
        }

        /// <summary>
        /// A tap closes the popup: onClose hears it once.
        /// </summary>
        public void OnPopupClick()
        {
            UnityAction close = onClose;
            onClose = null;
            close?.Invoke();
        }

        public void OnButtonClick()
        {
            onComplete?.Invoke();
        }
    }
}
