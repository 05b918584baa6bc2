/*
 * Describes one pack entry: a goods id, an int count and a separate long ActualNum.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LuckPackItemData
    {
        [ProtoMember(1)]
        public int GoodsID;
        [ProtoMember(2)]
        public int GCount;
        [ProtoMember(3)]
        public long ActualNum;
    }
}
