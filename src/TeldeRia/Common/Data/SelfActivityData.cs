/*
 * Protobuf record grouping a day's list of ActivityData with its day number, text start and end
 * times, remaining time and a current day id.
 */
using System.Collections.Generic;
namespace TeldeRia.Common.Data
{
    [ProtoBuf.ProtoContract]
    public class SelfActivityData
    {
        [ProtoBuf.ProtoMember(1)]
        public int dayID;//天数
        [ProtoBuf.ProtoMember(2)]
        public long StartTime;//文本开始时间
        [ProtoBuf.ProtoMember(3)]
        public long EndTime;//文本结束时间
        [ProtoBuf.ProtoMember(4)]
        public long SurplusTime;//剩余时间
        [ProtoBuf.ProtoMember(5)]
        public List<ActivityData> activityDataList;//活动列表

        [ProtoBuf.ProtoMember(6)]
        public int CurrDayID;

    }
}
