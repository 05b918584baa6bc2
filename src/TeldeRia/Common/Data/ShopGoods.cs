/*
 * Protobuf message for one shop item: its goods id, colour and count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShopGoods
    {
        [ProtoMember(1)]
        public int GoodsID;
        [ProtoMember(2)]
        public int Colour;
        [ProtoMember(3)]
        public int GoodsNum;
    }
}
