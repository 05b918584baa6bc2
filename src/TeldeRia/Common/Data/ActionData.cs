/*
 * Protobuf-serialized record of an action id, its start time and how long it plays, as members 1
 * to 3.
 */
using System;

namespace TeldeRia.Common.Data
{
    [ProtoBuf.ProtoContract]
    public class ActionData
    {
        [ProtoBuf.ProtoMember(1)]
        public int Action;
        [ProtoBuf.ProtoMember(2)]
        public long StartTime;
        [ProtoBuf.ProtoMember(3)]
        public long ContinuedTime;//-1 连续循环播 其他值播放完毕后切回循环动作
    }
}
