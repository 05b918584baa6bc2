using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体道法法术代码数据
    /// </summary>
    [ProtoContract]
    public class SpriteMagicCodeData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;
        /// <summary>
        /// 地图编号
        /// </summary>
        [ProtoMember(2)]
        public int mapCode;
        /// <summary>
        /// 法术代码
        /// </summary>
        [ProtoMember(3)]
        public int magicCode;

    }
}
