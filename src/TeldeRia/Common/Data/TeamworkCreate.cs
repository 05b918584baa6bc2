using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求创建组队成功
    /// </summary>
    [ProtoContract]
    public class TeamworkCreate
    {
        /// <summary>
        /// 请求角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

    }

    /// <summary>
    /// 创建组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkCreateReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 组队信息
        /// </summary>
        [ProtoMember(2)]
        public TeamworkData GameTeamworkData;
    }
}
