using UnityEngine;

/// <summary>
/// Plays an effect or actor faster or slower: its particle systems and animators run at the
/// factor given.
/// </summary>
public class EffectSpeedControl : MonoBehaviour
{
    public void SetPlaySpeedFactor(float factor)
    {
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
        {
            ParticleSystem.MainModule main = particle.main;
            main.simulationSpeed = factor;
        }
        foreach (Animator animator in GetComponentsInChildren<Animator>(true))
            animator.speed = factor;
    }
}
