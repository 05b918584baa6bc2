/*
 * Protobuf reply for a seven-day task reward: the task id and liveness as strings, the liveness
 * map, and an int progress.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SevenDayTaskRewardReturn
    {
        [ProtoMember(1)]
        public string taskId;
        [ProtoMember(2)]
        public string currentLiveness;
        [ProtoMember(3)]
        public Dictionary<int, int> livenessInfo;
        [ProtoMember(4)]
        public int progress;
    }
}
