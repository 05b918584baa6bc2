/*
 * Protobuf record of one task class with its RecNum and MaxNum counts.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class DailyTaskData
    {
        [ProtoMember(1)]
        public int RecNum;
        [ProtoMember(2)]
        public int MaxNum;
        [ProtoMember(3)]
        public int TaskClass;
    }
}
