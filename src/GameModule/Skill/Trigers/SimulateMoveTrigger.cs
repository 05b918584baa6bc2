/*
 * Once the section time reaches m_StartTime, asks GameSystem to simulate movement for the sender
 * in a single call and ends; the start time is its only configuration.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Kernel;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 模拟角色移动
    /// </summary>
    public class SimulateMoveTrigger : AbstractSkillTriger
    {
        public SimulateMoveTrigger()
        {  
        }

        //override method
        public override ISkillTriger Clone()
        {
            var newTrigger = new SimulateMoveTrigger();
            newTrigger.m_StartTime = m_StartTime;
            return newTrigger;
        }

        //override method

        public override void Reset()
        {
        }

        /// <summary>
        /// 触发器创建时,发生的加载过程
        /// </summary>
        /// <param name="callData">触发器的配置参数</param>
        protected override void Load(CallData callData)
        {
            // Without parameters m_StartTime keeps its current value.
            if (callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returning true keeps the trigger waiting; every later path returns false, so the
            // notification is sent at most once.
            if (curSectionTime < m_StartTime)
                return true;

            var go = sender as GameObject;
            if (go == null)
                return false;

            GameSystem.NotifyGameSimulateMove(go);

            return false;
        }
    }
}
