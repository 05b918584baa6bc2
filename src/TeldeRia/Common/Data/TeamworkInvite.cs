using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求邀请加入组队
    /// </summary>
    [ProtoContract]
    public class TeamworkInvite
    {
        /// <summary>
        /// 发起申请call的角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被邀请角色的ID
        /// </summary>
        [ProtoMember(2)]
        public int InviteRoleID;

    }

    /// <summary>
    /// 邀请加入组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkInviteReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 邀请者角色ID
        /// </summary>
        [ProtoMember(2)]
        public int InviteRoleID;
        /// <summary>
        /// 邀请者名字
        /// </summary>
        [ProtoMember(3)]
        public string InviteRoleNmae = string.Empty;
    }
}
