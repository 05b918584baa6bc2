using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求任命成功
    /// </summary>
    [ProtoContract]
    public class TeamworkAppoint
    {
        /// <summary>
        /// 请求任命者角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被任命者角色ID
        /// </summary>
        [ProtoMember(2)]
        public int AppointRoleID;

    }

    /// <summary>
    /// 任命返回
    /// </summary>
    [ProtoContract]
    public class TeamworkAppointReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 请求任命者角色ID
        /// </summary>
        [ProtoMember(2)]
        public int RoleID;
        /// <summary>
        /// 被任命者角色ID
        /// </summary>
        [ProtoMember(3)]
        public int AppointRoleID;
    }

}
