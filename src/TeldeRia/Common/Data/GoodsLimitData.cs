/*
 * Protobuf record of usage limits for one goods ID, holding a day stamp, a used count and daily
 * and weekly counters.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 物品使用次数限制数据
    /// </summary>
    [ProtoContract]
    public class GoodsLimitData
    {
        [ProtoMember(1)]
        public int GoodsID;//物品ID
        [ProtoMember(2)]
        public int DayID;//在与当前Day_id进行比较
        [ProtoMember(3)]
        public int UsedNum; //已使用数量
        /// <summary>
        /// The wire format is keyed on tag 4, not the name, so renaming the misspelled Categoriy
        /// keeps stored data readable.
        /// </summary>
        [ProtoMember(4)]
        public int Categoriy;//区分最大是天 还是周
        [ProtoMember(5)]
        public int DayAddUseNum;//这一天增加的次数
        [ProtoMember(6)]
        public int WeekUseNum;//这一周使用了几次
    }
}
