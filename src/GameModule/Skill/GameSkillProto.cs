/*
 * Pairs a skill's model data with its skill points, and declares a string callback and the kinds
 * of target a skill can use.
 */
using UnityEngine;

namespace GameModule.Skill
{
    public delegate void SendStoryMsgDelegation(string msg);

    public class GameSkillInfo
    {
        private SkillModelInfo model;
        public SkillModelInfo Mode
        {
            get { return model; }
        }

        /// <summary>
        /// Mode stays null until this is called; nothing else sets the model.
        /// </summary>
        public void InitInstanceInfo(SkillModelInfo mode)
        {
            this.model = mode;
        }

        private int skillPoint;
        /// <summary>
        /// Skill points can be read and written freely; nothing here limits their range.
        /// </summary>
        public int SkillPoint
        {
            get { return skillPoint; }
            set { skillPoint = value; }
        }
    }

    //使用对象类型
    public enum TargetType
    {
        /// <summary>
        /// 敌方阵营
        /// </summary>
        Enemy,
        /// <summary>
        /// 友方对象
        /// </summary>
        Friend,
        /// <summary>
        /// 自己阵营
        /// </summary>
        Self,
        /// <summary>
        /// 所有对象
        /// </summary>
        All,
    }

}
