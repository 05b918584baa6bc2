/*
 * Carries a role's id, name, level, occupation and sex. Its tags run 1 to 5 on their own and do
 * not line up with RoleData's.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RoleData4Selector
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public string RoleName;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int Occupation;
        [ProtoMember(5)]
        public int RoleSex;
    }
}
