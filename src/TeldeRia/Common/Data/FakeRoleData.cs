/*
 * Protobuf contract linking a fake role's ID and type to an extension ID and a RoleDataMini
 * snapshot.
 */
using ProtoBuf;


namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FakeRoleData
    {
        [ProtoMember(1)]
        public int FakeRoleID;

        [ProtoMember(2)]
        public int FakeRoleType;

        [ProtoMember(3)]
        public int ToExtensionID;

        [ProtoMember(4)]
        public RoleDataMini MyRoleDataMini;
    }
}
