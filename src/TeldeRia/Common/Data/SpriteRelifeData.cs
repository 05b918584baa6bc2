using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 重新复活数据
    /// </summary>
    [ProtoContract]
    public class SpriteRelifeData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;
        /// <summary>
        /// X坐标
        /// </summary>
        [ProtoMember(2)]
        public int x;
        /// <summary>
        /// Y坐标
        /// </summary>
        [ProtoMember(3)]
        public int y;
        /// <summary>
        /// 方向
        /// </summary>
        [ProtoMember(4)]
        public int direction;
        /// <summary>
        /// 血量值
        /// </summary>
        [ProtoMember(5)]
        public double lifeV;
        /// <summary>
        /// 魔法值
        /// </summary>
        [ProtoMember(6)]
        public double magicV;
        /// <summary>
        /// 当前战斗力
        /// </summary>
        [ProtoMember(7)]
        public int force;

        /// <summary>
        /// 最大血量值
        /// </summary>
        [ProtoMember(8)]
        public double MaxlifeV;
    }
}
