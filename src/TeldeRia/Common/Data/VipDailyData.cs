using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///角色VIP每日特权数据
    /// </summary>
    [ProtoContract]
    public class VipDailyData
    {
        /// <summary>
        /// VIP权限ID
        /// </summary>
        [ProtoMember(1)]
        public int PriorityType;
        /// <summary>
        /// 操作日期ID
        /// </summary>
        [ProtoMember(2)]
        public int DayID;
        /// <summary>
        /// 该天已使用次数
        /// </summary>
        [ProtoMember(3)]
        public int UsedTimes;
    }
}
