using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求回应邀请加入组队
    /// </summary>
    [ProtoContract]
    public class TeamworkReInvite
    {
        /// <summary>
        /// 被邀请者角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 发起申请call的角色ID
        /// </summary>
        [ProtoMember(2)]
        public int InviteRoleID;
        /// <summary>
        /// 响应结果
        /// </summary>
        [ProtoMember(3)]
        public int ApplyResult;
    }

    /// <summary>
    /// 回应邀请加入组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkReInviteReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
    }
}
