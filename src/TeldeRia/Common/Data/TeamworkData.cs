using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求组队信息
    /// </summary>
    [ProtoContract]
    public class TeamworkReqData
    {
        /// <summary>
        /// 请求者角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
    }

    /// <summary>
    /// 当前组队的信息
    /// </summary>
    [ProtoContract]
    public class TeamworkData
    {
        /// <summary>
        /// 组队ID
        /// </summary>
        [ProtoMember(1)]
        public int TeamworkID;
        /// <summary>
        /// 创建角色ID
        /// </summary>
        [ProtoMember(2)]
        public int TeamworkRoleID;
        /// <summary>
        /// 组员
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<int, TeamworkTeamData> TeamworkMemberDataDict;
        /// <summary>
        /// 管理员ID
        /// </summary>
        [ProtoMember(4)]
        public List<int> MgrRoleIDList;
        //组队目的
        [ProtoMember(5)]
        public int TeamWorkTarget;
        //最低等级
        [ProtoMember(6)]
        public int MinLimitLevel;
        //最高等级
        [ProtoMember(7)]
        public int MaxLimitLevel;
        
    }
}
