using UnityEngine;

/// <summary>
/// A pack shown in the bank; its particle effects run only while the bank is open.
/// </summary>
public class UISpecialPack : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] _particles = new ParticleSystem[0];

    public void EnableParticles()
    {
        foreach (var particles in _particles)
        {
            particles.gameObject.SetActive(true);
            particles.Play();
        }
    }

    public void DisableParticles()
    {
        foreach (var particles in _particles)
        {
            particles.Stop();
            particles.gameObject.SetActive(false);
        }
    }
}
