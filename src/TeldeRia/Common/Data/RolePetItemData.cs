/*
 * Protobuf message for one pet item: its id, name, count and description, under tags 1 to 4.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RolePetItemData
    {
        [ProtoMember(1)]
        public int Itemid;
        [ProtoMember(2)]
        public string ItemName;
        [ProtoMember(3)]
        public int ItemNum;
        [ProtoMember(4)]
        public string ItemDes;
    }
}
