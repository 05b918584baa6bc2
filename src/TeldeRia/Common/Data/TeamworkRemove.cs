using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求移除组队
    /// </summary>
    [ProtoContract]
    public class TeamworkRemove
    {
        /// <summary>
        /// 请求者ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被移除玩家的ID
        /// </summary>
        [ProtoMember(2)]
        public int RemoveRoleID;
    }

    /// <summary>
    /// 移除组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkRemoveReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 请求者ID
        /// </summary>
        [ProtoMember(2)]
        public int RoleID;
        /// <summary>
        /// 被移除玩家的ID
        /// </summary>
        [ProtoMember(3)]
        public int RemoveRoleID;
    }
}
