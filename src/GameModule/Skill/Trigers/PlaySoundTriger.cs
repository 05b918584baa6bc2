/*
 * Plays one sound, chosen at random from a list, through an AudioSource on the caster that is kept
 * by name. The skill instance holds one AudioManager in its CustomDatas, created on first use. It
 * maps names to sources, so later triggers with the same name reuse the same source. Execute fills
 * the source and the chosen sound name into public fields, then hands this trigger to
 * NKSkillInterface.Instance.StartSkillSound.
 */
using System.Collections.Generic;
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// playsound(start, name, volume, loop, sound, ...): plays one of the sounds, picked at random,
    /// from an audio source on the caster kept under the name that stopsound uses.
    /// </summary>
    public class PlaySoundTriger : AbstractSkillTriger
    {
        private string m_Name;
        private bool m_IsLoop;
        private List<string> m_Sounds = new List<string>();
        public float m_volume = 1f;
        /// <summary>
        /// Filled in by Execute just before the hand-off, along with m_strRandomAudio.
        /// </summary>
        public AudioSource m_AudioSource;
        public string m_strRandomAudio;

        public override ISkillTriger Clone()
        {
            PlaySoundTriger triger = new PlaySoundTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_Name = m_Name;
            triger.m_volume = m_volume;
            triger.m_IsLoop = m_IsLoop;
            triger.m_Sounds = m_Sounds;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 5)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Name = callData.GetParamId(1);
                m_volume = float.Parse(callData.GetParamId(2));
                m_IsLoop = bool.Parse(callData.GetParamId(3));
                // Every parameter from the fifth on is a candidate sound, so at least one must be
                // given for Load to read anything.
                for (int i = 4; i < callData.GetParamNum(); ++i)
                    m_Sounds.Add(callData.GetParamId(i));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            // An empty list ends the trigger without touching any audio source.
            if (go == null || m_Sounds.Count == 0)
                return false;
            AudioManager audioMgr = instance.CustomDatas.GetData<AudioManager>();
            if (audioMgr == null)
            {
                audioMgr = new AudioManager();
                instance.CustomDatas.AddData(audioMgr);
            }
            m_AudioSource = audioMgr.GetAudioSource(m_Name);
            if (m_AudioSource == null)
            {
                // A new AudioSource component is added only when no source is registered under
                // this name yet.
                m_AudioSource = go.AddComponent<AudioSource>();
                audioMgr.AddAudioSource(m_Name, m_AudioSource);
            }
            m_AudioSource.loop = m_IsLoop;
            // Random.Range with int bounds excludes the upper bound, so with three sounds the
            // index is 0, 1 or 2.
            m_strRandomAudio = m_Sounds[Random.Range(0, m_Sounds.Count)];
            NKSkillInterface.Instance.StartSkillSound(this);
            return false;
        }
    }
}
