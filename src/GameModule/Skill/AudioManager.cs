/*
 * Keeps AudioSource objects under string names. The first source added for a name stays, and later
 * adds with that name are ignored. Lookups return null for an empty or unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameModule.Skill
{
    public class AudioManager
    {

        Dictionary<string, AudioSource> m_AudioDict = new Dictionary<string, AudioSource>();

        public AudioManager()
        {
        }

        public bool IsContainAudioSource(string name)
        {
            return m_AudioDict.ContainsKey(name);
        }

        public AudioSource GetAudioSource(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            AudioSource audio = null;
            // TryGetValue leaves audio null when the name is absent, so a miss returns null
            // without throwing.
            m_AudioDict.TryGetValue(name, out audio);
            return audio;
        }

        public void AddAudioSource(string name, AudioSource source)
        {
            if (!m_AudioDict.ContainsKey(name))
            {
                m_AudioDict.Add(name, source);
            }
        }


    }
}
