/*
 * Three skill triggers each wait until the current section time reaches a loaded start time, then
 * act: one stops a named sound found through the skill instance's AudioManager, one stops the
 * instance's current section, and one stops effects through the instance's EffectManager. Each
 * reads its start time from the first call parameter. Clone copies only the parsed settings into a
 * fresh instance. Execute returns true while still waiting, and false on every later call, whether
 * it acted or gave up on a missing host or manager.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// StopSound
    /// Format : "startTime,name"
    /// </summary>
    public class StopSoundTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Sound key passed to AudioManager.GetAudioSource; it stays null if Load saw fewer than
        /// two parameters.
        /// </summary>
        private string m_Name = null;

        public StopSoundTrigger()
        {

        }

        public override ISkillTriger Clone()
        {
            StopSoundTrigger inst = new StopSoundTrigger();
            inst.m_StartTime = this.m_StartTime;
            inst.m_Name = this.m_Name;

            return inst;
        }

        public override void Reset()
        {

        }

        /// <summary>
        /// With fewer than two parameters nothing is read, so the start time keeps its prior value
        /// and the name stays null. For example, "500,hit" gives start 500 and name "hit", and
        /// long.Parse throws on a non-numeric start.
        /// </summary>
        protected override void Load(CallData callData)
        {
            if(callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Name = callData.GetParamId(1);
            }
        }

        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if(curSectionTime < m_StartTime)
                return true;

            GameObject host = sender as GameObject;
            // The sender must be a GameObject carrying an AudioSource, yet the source that gets
            // stopped comes from the AudioManager, not from this component.
            if(host == null || host.GetComponent<AudioSource>() == null)
                return false;

            AudioManager am = instance.CustomDatas.GetData<AudioManager>();
            if(am == null)
                return false;

            // A null source is skipped, and the trigger still returns false.
            AudioSource source = am.GetAudioSource(m_Name);
            if(source != null)
            {
                source.Stop();
            }

            return false;
        }
    }

    /// <summary>
    /// StopCurSection
    /// Format : "startTime"
    /// </summary>
    public class StopCurSectionTrigger : AbstractSkillTriger
    {
        public StopCurSectionTrigger()
        {

        }

        public override ISkillTriger Clone()
        {
            StopCurSectionTrigger inst = new StopCurSectionTrigger();
            inst.m_StartTime = this.m_StartTime;

            return inst;
        }

        public override void Reset()
        {

        }

        protected override void Load(CallData callData)
        {
            if(callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if(curSectionTime < m_StartTime)
                return true;

            GameObject host = sender as GameObject;
            if(host == null)
                return false;

            // Only a GameObject sender reaches this call; the sender is not used otherwise.
            instance.StopCurSection();
            return false;
        }
    }

    public class StopEffectTrigger : AbstractSkillTriger
    {
        public StopEffectTrigger()
        {

        }

        public override ISkillTriger Clone()
        {
            StopEffectTrigger inst = new StopEffectTrigger();
            inst.m_StartTime = this.m_StartTime;

            return inst;
        }

        public override void Reset()
        {

        }

        protected override void Load(CallData callData)
        {
            if(callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if(curSectionTime < m_StartTime)
                return true;

            GameObject host = sender as GameObject;
            if(host == null)
                return false;

            EffectManager em = instance.CustomDatas.GetData<EffectManager>();
            if(em == null)
                return false;

            em.StopEffects();

            return false;
        }
    }
}
