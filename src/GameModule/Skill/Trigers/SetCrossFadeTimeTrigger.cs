/*
 * Writes two crossfade durations into the caster's skill state on the first tick at or after the
 * start time, then ends; nothing keeps running and nothing is restored afterwards.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setcross2othertime(start, toStand, toRun): blend times (s) from this skill's animation to standing and to running.
    /// </summary>
    public class SetCrossFadeTimeTrigger : AbstractSkillTriger
    {
        private float m_CrossToStand;
        private float m_CrossToRun;

        public override ISkillTriger Clone()
        {
            SetCrossFadeTimeTrigger triger = new SetCrossFadeTimeTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_CrossToStand = m_CrossToStand;
            triger.m_CrossToRun = m_CrossToRun;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            // With fewer than three parameters every field keeps its default of 0; long.Parse and
            // float.Parse throw when the text is not a number.
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_CrossToStand = float.Parse(callData.GetParamId(1));
                m_CrossToRun = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returning true before the start time keeps the trigger waiting; every path after it
            // returns false, so the write happens on one tick only.
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // A caster without character info is skipped silently, and the trigger still ends.
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            if (info != null)
            {
                info.SkillStateInfo.CrossToStandTime = m_CrossToStand;
                info.SkillStateInfo.CrossToRunTime = m_CrossToRun;
            }
            return false;
        }
    }
}
