using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求调序组队
    /// </summary>
    [ProtoContract]
    public class TeamworkMgrMember
    {
        /// <summary>
        /// 操作者的ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被调整的队ID
        /// </summary>
        [ProtoMember(2)]
        public int TeamID;
        /// <summary>
        /// 组ID
        /// </summary>
        [ProtoMember(3)]
        public int GroupIndex;
        /// <summary>
        /// 队ID
        /// </summary>
        [ProtoMember(4)]
        public int TeamIndex;
        /// <summary>
        /// 队员ID
        /// </summary>
        [ProtoMember(5)]
        public int MemberIndex;
    }

    /// <summary>
    /// 调序组队返回
    /// </summary>
    [ProtoContract]
    public class TeamworkMgrMemberReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 被移除的队ID
        /// </summary>
        [ProtoMember(2)]
        public int RemoveTeamID;
        /// <summary>
        /// 更新的队伍信息
        /// </summary>
        [ProtoMember(3)]
        public List<TeamworkTeamData> UpdateTeamWork = new List<TeamworkTeamData>();
    }
}
