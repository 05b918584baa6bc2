/*
 * Protobuf pair of an ID and its Num count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ComInfoData
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int Num;
    }
}
