using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体技扩展道具击中通知
    /// </summary>
    [ProtoContract]
    public class SpriteExtensionPropsHitedData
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
        /// 扩展道具ID
        /// </summary>
        [ProtoMember(5)]
        public int ExtensionPropID;
    }
}
