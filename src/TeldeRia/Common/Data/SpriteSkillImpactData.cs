using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体技影响数据
    /// </summary>
    [ProtoContract]
    public class SpriteSkillImpactData
    {
        /// <summary>
        /// 角色编号
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>  
        /// 影响ID
        /// </summary>
        [ProtoMember(2)]
        public int impactId;

        /// <summary>
        /// 敌人列表
        /// </summary>
        [ProtoMember(3)]
        public List<ImpactTarget> enemyList;



        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(4)]
        public int skillId;

    }
}
