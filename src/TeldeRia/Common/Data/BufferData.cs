/*
 * Protobuf record of one buffer on a role: its id, layer count, a long value, a BufferSecs
 * duration and a start time.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BufferData
    {
        [ProtoMember(1)]
        public int BufferID;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public int LayerNum;
        [ProtoMember(4)]
        public long BufferVal;
        [ProtoMember(5)]
        public int BufferSecs;
        [ProtoMember(6)]
        public long StartTime;
    }
}
