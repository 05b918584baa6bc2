/*
 * Protobuf message for a team: its leader and team ids, the member list, and its matching
 * settings, which are a match type, an auto-match int and a level range.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class TeamData
    {
        [ProtoMember(1)]
        public int LeaderRoleID;
        [ProtoMember(2)]
        public int TeamID;
        [ProtoMember(3)]
        public List<TeamMemberData> TeamRoles;
        [ProtoMember(4)]
        public int MatchType;
        [ProtoMember(5)]
        public int AutoMatch;
        [ProtoMember(6)]
        public int MatchMinLevel;
        [ProtoMember(7)]
        public int MatchMaxLevel;
    }
}
