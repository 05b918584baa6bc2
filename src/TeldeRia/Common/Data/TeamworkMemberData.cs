using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 组队成员信息
    /// </summary>
    [ProtoContract]
    public class TeamworkMemberData
    {
        /// <summary>
        /// 组队ID
        /// </summary>
        [ProtoMember(1)]
        public int TeamworkID;
        /// <summary>
        /// Tag 2 sits between TeamworkID and TeamMember; renumbering breaks decoding of server
        /// messages.
        /// </summary>
        [ProtoMember(2)]
        public int TeamID;
        /// <summary>
        /// 成员组队
        /// </summary>
        [ProtoMember(3)]
        public TeamMemberData TeamMember;
    }
}
