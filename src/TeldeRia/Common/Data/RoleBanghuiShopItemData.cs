/*
 * Protobuf-net pair of a goods ID and a count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RoleBanghuiShopItemData
    {
        [ProtoMember(1)]
        public int GoodsId;

        [ProtoMember(2)]
        public int Num;

    }
}
