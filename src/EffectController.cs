using UnityEngine;

/// <summary>
/// An effect point on a model: Play shows it and starts its particle systems from the beginning.
/// </summary>
public class EffectController : MonoBehaviour
{
    public void Play()
    {
        gameObject.SetActive(true);
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
        {
            ps.Stop();
            ps.Play();
        }
    }
}
