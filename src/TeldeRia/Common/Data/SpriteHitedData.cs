using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体被击中数据
    /// </summary>
    [ProtoContract]
    public class SpriteHitedData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleId;
        /// <summary>
        /// 敌人ID
        /// </summary>
        [ProtoMember(2)]
        public int enemy;
        /// <summary>
        /// 敌人X坐标
        /// </summary>
        [ProtoMember(3)]
        public int enemyX;
        /// <summary>
        /// 敌人Y坐标
        /// </summary>
        [ProtoMember(4)]
        public int enemyY;

        /// <summary>
        /// Tag 5 follows the enemy coordinates. Readers that don't know a tag skip it, so the rest
        /// of the hit still parses.
        /// </summary>
        [ProtoMember(5)]
        public int magicCode;
    }
}
