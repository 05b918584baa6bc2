using System.Collections.Generic;
using TeldeRia.Common.Resource;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// The effects one skill instance has spawned, so they can be sped up with the skill or
    /// stopped together.
    /// </summary>
    public class EffectManager
    {
        private List<GameObject> m_Effects = new List<GameObject>();
        private float m_ParticleSpeed = 1f;

        public void AddEffect(GameObject effect)
        {
            if (effect != null && !m_Effects.Contains(effect))
                m_Effects.Add(effect);
        }

        public void AddEffect_PoolObj(NKPoolObject poolObj)
        {
            if (poolObj != null)
                AddEffect(poolObj.m_object);
        }

        /// <summary>Plays every particle system of the effects (later ones too) at this speed.</summary>
        public void SetParticleSpeed(float speed)
        {
            m_ParticleSpeed = speed;
            foreach (GameObject effect in m_Effects)
            {
                if (effect == null)
                    continue;
                foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>(true))
                {
                    ParticleSystem.MainModule main = particle.main;
                    main.simulationSpeed = m_ParticleSpeed;
                }
            }
        }

        /// <summary>Hides every effect still alive and forgets them.</summary>
        public void StopEffects()
        {
            foreach (GameObject effect in m_Effects)
            {
                if (effect != null)
                    effect.SetActive(false);
            }
            m_Effects.Clear();
        }
    }
}
