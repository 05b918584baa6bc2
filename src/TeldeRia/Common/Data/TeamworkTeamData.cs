using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 队伍信息
    /// </summary>
    [ProtoContract]
    public class TeamworkTeamData
    {        
        /// <summary>
        /// 队伍ID
        /// </summary>
        [ProtoMember(1)]
        public int TeamID;
        /// <summary>
        /// 组队成员
        /// </summary>
        [ProtoMember(2)]
        public List<TeamMemberData> TeamRoles=new List<TeamMemberData>();
        /// <summary>
        /// 组队所在第几组
        /// </summary>
        [ProtoMember(3)]
        public int GroupNum;
        /// <summary>
        /// 组队所在第几组第几队
        /// </summary>
        [ProtoMember(4)]
        public int TeamNum;
    }
}
