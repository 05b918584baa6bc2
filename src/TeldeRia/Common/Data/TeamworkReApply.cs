using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 回复申请加入组队请求
    /// </summary>
    [ProtoContract]
    public class TeamworkReApply
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 响应角色ID
        /// </summary>
        [ProtoMember(2)]
        public int ApplyRoleID;
        /// <summary>
        /// 响应结果
        /// </summary>
        [ProtoMember(3)]
        public int ApplyResult;

    }

    /// <summary>
    /// 回复申请加入组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkReApplyReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(2)]
        public int RoleID;
        /// <summary>
        /// 响应结果
        /// </summary>
        [ProtoMember(3)]
        public int ApplyResult;
        /// <summary>
        /// 申请者角色ID
        /// </summary>
        [ProtoMember(4)]
        public int ApplyRoleID;
    }
}
