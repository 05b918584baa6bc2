/*
 * Once the section time reaches m_StartTime, forwards the sender with m_signforskill and m_SkillId
 * to GameSystem.NotifyGameSonsReleaseSkill and ends. The two values come from the second and third
 * configuration parameters.
 */
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Kernel;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 融合英雄附身佣兵释放技能
    /// </summary>
    class SonReleaseSkillTrigger : AbstractSkillTriger
    {
        private int m_signforskill;
        private int m_SkillId;

        public SonReleaseSkillTrigger()
        {
 
        }

        override public ISkillTriger Clone()
        {
            var newTrigger = new SonReleaseSkillTrigger();
            newTrigger.m_StartTime = m_StartTime;
            newTrigger.m_signforskill = m_signforskill;
            newTrigger.m_SkillId = m_SkillId;
            return newTrigger;
        }

        //override method

        public override void Reset()
        {
        }

        //override method
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Waiting returns true; a non-GameObject sender or a sent notification returns false,
            // so the call happens at most once per run.
            if (curSectionTime < m_StartTime)
                return true;

            var go = sender as GameObject;
            if (go == null)
                return false;

            GameSystem.NotifyGameSonsReleaseSkill(go, m_signforskill, m_SkillId);

            //done
            return false;
        }

        /// <summary>
        /// 触发器创建时,发生的加载过程
        /// </summary>
        /// <param name="callData">触发器的配置参数</param>
        protected override void Load(ScriptableData.CallData callData)
        {
            // All three parameters are read together: with fewer, none change, and non-numeric
            // text makes long.Parse or int.Parse throw.
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_signforskill = int.Parse(callData.GetParamId(1));
                m_SkillId = int.Parse(callData.GetParamId(2));
            }
        }
    } 
}
