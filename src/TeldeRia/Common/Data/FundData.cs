/*
 * Protobuf record of a fund id with its list of FundPrizeData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FundData
    {
        [ProtoMember(1)]
        public int FundId;
        [ProtoMember(2)]
        public List<FundPrizeData> FundPrizeList;
    }
}
