/*
 * Once the section time reaches m_StartTime, adds the sender's world position to the skill
 * instance's CustomDatas as a Vector3 and ends. Later triggers such as RestorePosTrigger can then
 * read it.
 */
using SkillSystem;
using UnityEngine;
using GameModule.Skill;
using ScriptableData;

namespace GameModule.Skill.Trigers
{
    public class StorePosTrigger : AbstractSkillTriger
    {
        public StorePosTrigger()
        {  
        }

        //override method
        public override ISkillTriger Clone()
        {
            var newTrigger = new StorePosTrigger();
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
            if (curSectionTime < m_StartTime)
                return true;

            var go = sender as GameObject;
            if (go == null)
                return false;

            // 角色位置
            var pos = go.transform.position;
            instance.CustomDatas.AddData<Vector3>(pos);

            return false;
        }
    }
}
