/*
 * Protobuf message of a seven-day state: two int-to-int maps, liveness, start and end dates, day
 * id, cash and state.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SevenDayInfo
    {
        [ProtoMember(1)]
        public Dictionary<int, int> taskInfo;
        [ProtoMember(2)]
        public Dictionary<int, int> livenessInfo;
        [ProtoMember(3)]
        public int currentLiveness;
        /// <summary>
        /// The dates travel as plain text, and nothing here parses them.
        /// </summary>
        [ProtoMember(4)]
        public string startDate;
        [ProtoMember(5)]
        public string endDate;
        [ProtoMember(6)]
        public int dayId;
        [ProtoMember(7)]
        public int cash;
        [ProtoMember(8)]
        public int state;
    }
}
