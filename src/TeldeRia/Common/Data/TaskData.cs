/*
 * Protobuf message for a task in progress: task id, TaskOverTime as a long, record id, two int
 * values, TaskOver, focus, and the FanctionID and FanctionName pair.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class TaskData
    {
        [ProtoMember(1)]
        public int DoingTaskID;
        [ProtoMember(2)]
        public long TaskOverTime;
        [ProtoMember(3)]
        public int DbID;
        [ProtoMember(4)]
        public int DoingTaskVal1;
        [ProtoMember(5)]
        public int DoingTaskVal2;
        [ProtoMember(6)]
        public int TaskOver;
        [ProtoMember(7)]
        public int DoingTaskFocus;
        [ProtoMember(8)]
        public int FanctionID;
        [ProtoMember(9)]
        public string FanctionName;
    }
}
