using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShopGoldSearchData
    {
        /// <summary>The result page asked for.</summary>
        [ProtoMember(1)]
        public int index;
        /// <summary>The goods searched for.</summary>
        [ProtoMember(2)]
        public int GoodsID;
    }
}
