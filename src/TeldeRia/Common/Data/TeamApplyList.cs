using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 队长转让确认结果给client
    /// </summary>
    [ProtoContract]
    public class TeamApplyList
    {
        /// <summary>
        /// 原队长的ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 TeamLeader;

        /// <summary>
        /// 新队长的ID
        /// </summary>
        [ProtoMember(2)]
        public Int32 NewTeamLeader;

        /// <summary>
        /// 组队中的申请对象
        /// </summary>
        [ProtoMember(3)]
        public List<TeamMemberData> TeamApplyRoles;
    }
}
