using SkillSystem;
using ScriptableData;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Log输出触发器
    /// </summary>
    public class LogTrigger : AbstractSkillTriger
    {
        private string msg;

        /// <summary>
        /// 构造
        /// </summary>
        public LogTrigger() : base()
        {
        }

        /// <summary>
        /// 克隆一份数据
        /// </summary>
        /// <returns></returns>
        public override ISkillTriger Clone()
        {
            LogTrigger clone = new LogTrigger();
            clone.m_StartTime = this.m_StartTime;
            clone.msg = this.msg;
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
            // This waits until the start time, then logs once and returns false.
            if (curSectionTime < m_StartTime)
                return true;
            Debug.Log(msg);
            return false;
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="callData"></param>
        protected override void Load(CallData callData)
        {
            // Only the message is read here. This Load never sets m_StartTime.
            msg = callData.GetParamId(0);
        }
    }
}
