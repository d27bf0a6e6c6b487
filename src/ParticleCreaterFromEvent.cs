/*
 * When CreateParticle runs, it spawns particle prefabs at their anchors. It only uses the entries
 * whose animation name matches the clip currently playing on the animator's base layer.
 */
using UnityEngine;


public class ParticleCreaterFromEvent : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private ParticleParam[] particleParam;
    private string currentAnimName;

    void CreateParticle()
    {
        if (animator != null)
        {

            AnimatorClipInfo[] animcilpInfo = animator.GetCurrentAnimatorClipInfo(0);
         
            // Takes the first clip of layer 0 as the current animation.
            currentAnimName = animcilpInfo[0].clip.name;

            for (int i = 0; i < particleParam.Length; i++)
            {
                // Every matching entry spawns its effect, so two entries with the same name give
                // two effects.
                if (currentAnimName == particleParam[i].animationName)
                {
                   CreateEffect(i);
                }
            }
        }

    }

    void CreateEffect(int index)
    {

        if (particleParam[index].ps != null && particleParam[index].particlesAnchor != null)
        {

            GameObject ps = Instantiate(particleParam[index].ps);
            ps.transform.position = new Vector3(particleParam[index].particlesAnchor.position.x, particleParam[index].particlesAnchor.position.y, particleParam[index].particlesAnchor.position.z);
            var main = particleParam[index].ps.GetComponent<ParticleSystem>().main;
            // The lifetime comes from the prefab's ParticleSystem duration, so the prefab must
            // carry that component.
            Destroy(ps, main.duration);
        }

    }

}
