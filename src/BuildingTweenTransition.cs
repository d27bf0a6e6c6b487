/*
 * Transition that can restore a cached local position and rotation and reset scale, colour and
 * visibility on its object. It then restarts the DOTween tweens attached to that object that carry
 * a given id.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingTweenTransition : BuildingTransitionAnimation
{
    public string startId;
    [SerializeField] private bool _resetLocalScale;
    [SerializeField] private bool _resetColor;
    [SerializeField] private bool _resetVisibility;

    /*-------cashTransform------*/
    [SerializeField] private bool cashT = false;
    [SerializeField] private Vector3 cashTransform;

    /*-------cashRotation------*/
    [SerializeField] private bool cashRb = false;
    [SerializeField] private Vector3 cashRotation;

    public override void PlayAnimation()
    {
        if (cashT)
        {
            gameObject.transform.localPosition = new Vector3(cashTransform.x, cashTransform.y, cashTransform.z);
        }

        if (cashRb)
        {
            // The Vector3 is used as Euler angles in degrees.
            gameObject.transform.localRotation = Quaternion.Euler(cashRotation.x, cashRotation.y, cashRotation.z);
        }

        gameObject.SetActive(true);
        if (_resetLocalScale)
        {
            // The reset options set the scale to zero and the colour to transparent white before
            // the tweens restart.
            transform.localScale = Vector3.zero;
        }

        if (_resetColor)
        {
            // When colour reset is on, this object needs a SpriteRenderer of its own.
            SpriteRenderer tempSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            tempSpriteRenderer.color = new Color(1, 1, 1, 0);
        }

        if (_resetVisibility)
        {
            // A visibility reset leaves the object inactive even though it was activated above;
            // otherwise it stays active.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }

        // An empty start id falls back to "start". DOTween.Restart acts on tweens whose target is
        // this game object and whose id matches.
        DOTween.Restart(gameObject, string.IsNullOrEmpty(startId) ? "start" : startId);
    }
}
