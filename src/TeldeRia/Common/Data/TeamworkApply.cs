using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求申请加入组队
    /// </summary>
    [ProtoContract]
    public class TeamworkApply
    {
        /// <summary>
        /// 发起申请call角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 申请者角色ID
        /// </summary>
        [ProtoMember(2)]
        public int ApplyRoleID;

    }

    /// <summary>
    /// 申请加入组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkApplyReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 申请者信息
        /// </summary>
        [ProtoMember(2)]
        public TeamMemberData ApplyMember;
    }
}
