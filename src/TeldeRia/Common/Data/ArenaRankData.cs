/*
 * Protobuf record of one arena ranking entry: a role's id, name, level and total rank.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ArenaRankData
    {
        [ProtoMember(1)]
        public int totalRank;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public int RoleID;
    }
}
