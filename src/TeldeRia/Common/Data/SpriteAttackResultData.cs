using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体攻击结果数据
    /// </summary>
    [ProtoContract]
    public class SpriteAttackResultData
    {
        /// <summary>
        /// 敌人ID
        /// </summary>
        [ProtoMember(1)]
        public int enemy;

        /// <summary>
        /// 普通爆卡
        /// </summary>
        [ProtoMember(2)]
        public int burst;

        /// <summary>
        /// 扣血数量
        /// </summary>
        [ProtoMember(3)]
        public int injure;

        /// <summary>
        /// 敌人的血
        /// </summary>
        [ProtoMember(4)]
        public double enemyLife;

        /// <summary>
        /// 新经验
        /// </summary>
        [ProtoMember(5)]
        public long newExperience;

        /// <summary>
        /// 经验数值
        /// </summary>
        [ProtoMember(6)]
        public long experience;
        
        /// <summary>
        /// 是否升级
        /// </summary>
        [ProtoMember(7)]
        public int newLevel;
    }
}
