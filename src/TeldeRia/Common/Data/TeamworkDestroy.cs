using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求解散组队
    /// </summary>
    [ProtoContract]
    public class TeamworkDestroy
    {
        /// <summary>
        /// 请求解散者ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
    }

    /// <summary>
    /// 解散组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkDestroyReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 组队ID
        /// </summary>
        [ProtoMember(2)]
        public int TeamworkID;
    }
}
