/*
 * When a collider whose layer is in the mask enters the trigger, sets the named bool to true on
 * each listed Animator that is initialized; nothing here sets it back to false.
 */
using UnityEngine;

public class AnimatedTriggeredObject : TriggeredObject
{
    public Animator[] animators;
    public string boolValue;

    public LayerMask mask;

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        if (!mask.Contains(other.gameObject.layer))
        {
            return;
        }

        for (int i = 0; i < animators.Length; i++)
        {
            var animator = animators[i];
            if (animator.isInitialized)
            {
                animators[i].SetBool(boolValue, true);
            }
        }
    }
}
