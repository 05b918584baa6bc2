/*
 * A skill trigger that waits until the section time reaches its start time and then makes the
 * character with the configured unit id force-start the configured skill. Load reads the start
 * time, unit id and skill id from the script call, and Clone copies them into a fresh trigger.
 * Execute returns true while it waits and false once it has acted.
 */
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using SkillSystem;
using ScriptableData;
using TeldeRia.Client.Scene;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// NPC释放技能触发器
    /// </summary>
    public class NpcCastSkillTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Looked up through WorldSystem only when the trigger fires; stays 0 unless Load received
        /// at least three parameters.
        /// </summary>
        private int m_UnitId;
        private int m_SkillId;

        /// <summary>
        /// 构造
        /// </summary>
        public NpcCastSkillTrigger()
            : base()
        {
        }

        /// <summary>
        /// 克隆一份数据
        /// </summary>
        /// <returns></returns>
        public override ISkillTriger Clone()
        {
            NpcCastSkillTrigger clone = new NpcCastSkillTrigger();
            clone.m_StartTime = this.m_StartTime;
            clone.m_UnitId = this.m_UnitId;
            clone.m_SkillId = this.m_SkillId;
            return clone;
        }

        /// <summary>
        /// 执行触发器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="instance"></param>
        /// <param name="delta"></param>
        /// <param name="curSectionTime"></param>
        /// <returns></returns>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Before the start time, return true so the trigger is run again on a later tick
            // without acting.
            if (curSectionTime < m_StartTime)
                return true;

            // The lookup happens at fire time. If no character is found, or it has no skill
            // controller, nothing starts, the trigger still returns false and it never retries.
            NKCharacterInfo FoundObject = WorldSystem.Instance.GetCharacterByUnitId(m_UnitId);
            if (FoundObject != null)
            {
                if (FoundObject.SkillController != null)
                    FoundObject.SkillController.ForceStartSkill(m_SkillId, null);
            }
            return false;
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="callData"></param>
        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum >= 3)
            {
                // All three values are parsed together, and only when at least three parameters
                // exist; with fewer, every field keeps its default of 0. A non-numeric parameter
                // makes Parse throw. Example: parameters 500, 1002, 30 start skill 30 on unit 1002
                // once section time reaches 500.
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_UnitId = int.Parse(callData.GetParamId(1));
                m_SkillId = int.Parse( callData.GetParamId(2));
            }
        }
    }
}
