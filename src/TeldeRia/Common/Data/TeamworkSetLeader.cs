using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 设置队长
    /// </summary>
    [ProtoContract]
    public class TeamworkSetLeader
    {
        /// <summary>
        /// 请求者的ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被设置为队长的角色ID
        /// </summary>
        [ProtoMember(2)]
        public int SetRoleID;
    }

    /// <summary>
    /// 设置队长返回
    /// </summary>
    [ProtoContract]
    public class TeamworkSetLeaderReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 新队长ID
        /// </summary>
        [ProtoMember(2)]
        public int NewLeraerID;
        /// <summary>
        /// 队伍ID
        /// </summary>
        [ProtoMember(3)]
        public int TeamID;
    }
}
