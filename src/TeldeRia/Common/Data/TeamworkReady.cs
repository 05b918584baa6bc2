using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求战斗准备
    /// </summary>
    [ProtoContract]
    public class TeamworkReady
    {
        /// <summary>
        /// 请求者角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 准备状态
        /// </summary>
        [ProtoMember(2)]
        public int IsReady;
    }
}
