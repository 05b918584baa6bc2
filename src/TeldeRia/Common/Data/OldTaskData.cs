/*
 * Protobuf-net message pairing a TaskID with a DoCount value.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OldTaskData
    {
        [ProtoMember(1)]
        public int TaskID;

        [ProtoMember(2)]
        public int DoCount;
    }
}
