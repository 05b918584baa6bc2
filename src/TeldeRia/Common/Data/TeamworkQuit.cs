using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求退出组队
    /// </summary>
    [ProtoContract]
    public class TeamworkQuit
    {
        /// <summary>
        /// 请求者ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
    }

    /// <summary>
    /// 退出组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkQuitReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCole;
        /// <summary>
        /// 请求者ID
        /// </summary>
        [ProtoMember(2)]
        public int RoleID;
    }
}
