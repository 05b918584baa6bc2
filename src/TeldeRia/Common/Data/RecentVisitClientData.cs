/*
 * Protobuf-net record of one visiting role: ID, name, level, occupation, sex and a visit time held
 * as a 64-bit long.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RecentVisitClientData
    {
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public string RoleName = string.Empty;

        [ProtoMember(3)]
        public int Level;

        [ProtoMember(4)]
        public int Occupation;

        [ProtoMember(5)]
        public long VisitTime;

        [ProtoMember(6)]
        public int Sex;
    }
}
