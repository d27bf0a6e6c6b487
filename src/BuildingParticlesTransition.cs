/*
 * Transition that activates its game object and, if one is set, starts the target particle system.
 */
using UnityEngine;

public class BuildingParticlesTransition : BuildingTransitionAnimation
{
    public ParticleSystem targetParticleSystem;

    public override void PlayAnimation()
    {
        gameObject.SetActive(true);
        if (targetParticleSystem != null)
        {
            targetParticleSystem.Play();
        }
    }
}
