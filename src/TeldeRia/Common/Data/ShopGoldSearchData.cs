using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShopGoldSearchData
    {
        [ProtoMember(1)]
        public int index;
    }
}
