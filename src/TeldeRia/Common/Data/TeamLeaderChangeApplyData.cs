using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 队长变换的数据
    /// </summary>
    [ProtoContract]
    public class TeamLeaderChangeApplyData
    {
        /// <summary>
        /// 返回
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// 新的队长RoleID
        /// </summary>
        [ProtoMember(2)]
        public Int32 RoleID;

        /// <summary>
        /// 组队申请的对象集合
        /// </summary>
        [ProtoMember(3)]
        public List<TeamMemberData> TeamApplyRoles;
    }
}
