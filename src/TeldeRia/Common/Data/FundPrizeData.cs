/*
 * Protobuf record holding a single FundPrizeId.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FundPrizeData
    {
        [ProtoMember(1)]
        public int FundPrizeId;
    }
}
