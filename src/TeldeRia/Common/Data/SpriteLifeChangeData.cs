using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体血量变化数据
    /// </summary>
    [ProtoContract]
    public class SpriteLifeChangeData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;
        /// <summary>
        /// 扣血数值
        /// </summary>
        [ProtoMember(2)]
        public int lifeV;
        /// <summary>
        /// 扣魔法数值
        /// </summary>
        [ProtoMember(3)]
        public int magicV;
        /// <summary>
        /// 当前血量
        /// </summary>
        [ProtoMember(4)]
        public int currentLifeV;
        /// <summary>
        /// 当前魔法值
        /// </summary>
        [ProtoMember(5)]
        public int currentMagicV;
    }
}
