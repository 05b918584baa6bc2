/*
 * Protobuf record with a Ret value, level, count and a list of FlowerRecordClientData, which can
 * nest further records in turn.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FlowerRecordData
    {
        [ProtoMember(1)]
        public int Ret;
        [ProtoMember(2)]
        public List<FlowerRecordClientData> recentVisitClientDataList;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int Num;
    }
}
