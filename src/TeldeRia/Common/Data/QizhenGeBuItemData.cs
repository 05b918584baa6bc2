/*
 * Protobuf-net message pairing one role's ID and name with a goods ID and count; tags 1 to 4
 * identify each field on the wire.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class QizhenGeBuItemData
    {
        [ProtoMember(1)]
        public int RoleID = 0;
        [ProtoMember(2)]
        public string RoleName = string.Empty;
        [ProtoMember(3)]
        public int GoodsID = 0;
        [ProtoMember(4)]
        public int GoodsNum = 0;
    }
}
