using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///阳攻百科每日积分数据
    /// </summary>
    [ProtoContract]
    public class YangGongBKDailyJiFenData
    {
        /// <summary>
        /// 操作日期ID
        /// </summary>
        [ProtoMember(1)]
        public int DayID;
        /// <summary>
        /// 领取积分活动的当天的积分
        /// </summary>
        [ProtoMember(2)]
        public int JiFen;
        /// <summary>
        /// 领取积分历史记录
        /// </summary>
        [ProtoMember(3)]
        public Int64 AwardHistory;
    }
}
