using System.Collections.Generic;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 被击状态到效果的映射，表示在不同被击状态下需要添加的效果列表
    /// </summary>
    public class StateImpact
    {
        /// <summary>
        /// 被击状态
        /// </summary>
        public BeHitState m_State;
        
        /// <summary>
        /// 效果列表
        /// </summary>
        public List<ImpactData> m_Impacts = new List<ImpactData>();
    }
}
