using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 更新每日礼包返回数据
    /// </summary>
    [ProtoContract]
    public class UpDayGiftPackResponse
    {
        /// <summary>
        /// 0成功 其他失败
        /// </summary>
        [ProtoMember(1)]
        public int State;
         /// <summary>
        /// 返回的列表(增量变化，不足一天的返回当前时间的和一天前的时间的差值，客户端根据每一天的时间区间判断是否可用)
        /// </summary>
        [ProtoMember(2)]
        public List<DayGiftPackData> DayGiftPackDataList;
    }
}
