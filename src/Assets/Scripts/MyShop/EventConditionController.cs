/*
 * Switches an event condition panel between usable and sepia-tinted.
 */
using UnityEngine;

namespace Assets.Scripts.MyShop
{
    [RequireComponent(typeof(SepiaEffectController))]
    public class EventConditionController : MonoBehaviour
    {
        private SepiaEffectController _sepiaEffectController;

        [SerializeField] private CanvasGroup _eventConditionCanvasGroup;

        private void Awake()
        {
            _sepiaEffectController = GetComponent<SepiaEffectController>();
        }

        /// <summary>
        /// When not interactable, the sepia effect turns on and the canvas group blocks input.
        /// Interactable reverses both.
        /// </summary>
        public void SetInteractable(bool isInterabtable)
        {
            _sepiaEffectController.SetApplied(!isInterabtable);
            _eventConditionCanvasGroup.interactable = isInterabtable;
        }
    }
}
