/*
 * Protobuf message with a Flag and a list of ComInfoData id and count pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ChannelComData
    {
        [ProtoMember(1)]
        public int Flag;
        [ProtoMember(2)]
        public List<ComInfoData> ComInfoDataList;
    }
}
