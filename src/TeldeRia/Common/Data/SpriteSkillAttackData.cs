using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体技攻击结果数据
    /// </summary>
    [ProtoContract]
    public class SpriteSkillAttackData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;
        /// <summary>
        /// 角色X
        /// </summary>
        [ProtoMember(2)]
        public int roleX;
        /// <summary>
        /// 角色Y
        /// </summary>
        [ProtoMember(3)]
        public int roleY;
        /// <summary>
        /// 敌人ID
        /// </summary>
        [ProtoMember(4)]
        public int enemy;
        /// <summary> 
        /// 敌人X
        /// </summary>
        [ProtoMember(5)]
        public int enemyX;
        /// <summary>
        /// 敌人Y
        /// </summary>
        [ProtoMember(6)] 
        public int enemyY;
        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(7)]
        public int skillId;
        /// <summary>
        /// 角色方向
        /// </summary>
        [ProtoMember(8)]
        public double angle;
        /// <summary>
        /// 地图Id
        /// </summary>
        [ProtoMember(9)]
        public int mapId;
        /// <summary>
        /// 技能CD
        /// </summary>
        [ProtoMember(10)] 
        public int SkillCds;
    }
}
