/*
 * Once the section time reaches m_StartTime, moves the sender to a Vector3 read from the skill
 * instance's CustomDatas and ends. StorePosTrigger adds the sender's position there, so a store
 * must run earlier in the same skill instance for this restore to have a position to read.
 */
using SkillSystem;
using UnityEngine;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Enum;
using GameModule.Skill;
using ScriptableData;

namespace GameModule.Skill.Trigers
{
    public class RestorePosTrigger : AbstractSkillTriger
    {
        public RestorePosTrigger()
        {  
        }

        //override method
        public override ISkillTriger Clone()
        {
            var newTrigger = new RestorePosTrigger();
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
            // Returns true while waiting, and false after the move or without a GameObject sender,
            // which ends the trigger.
            if (curSectionTime < m_StartTime)
                return true;

            var go = sender as GameObject;
            if (go == null)
                return false;

            // 恢复位置
            var pos = instance.CustomDatas.GetData<Vector3>();
            go.transform.position = pos;
            TriggerUtil.UpdateObjPosition(go);

            return false;
        }
    }
}
