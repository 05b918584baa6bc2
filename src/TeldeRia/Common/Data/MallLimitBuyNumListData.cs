/*
 * Carries a single int field, Sign, under tag 1.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MallLimitBuyNumListData
    {
        [ProtoMember(1)]
        public int Sign;
    }
}
