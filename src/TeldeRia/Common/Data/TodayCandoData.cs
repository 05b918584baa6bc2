/*
 * Protobuf message for one of the day's doable items, with remaining and maximum counts and flags.
 */
using ProtoBuf;


namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 今日可做值结构
    /// </summary>
    [ProtoContract]
    public class TodayCandoData
    {
        /// <summary>
        /// Decoding matches fields by tag number, so renumbering tags breaks old data.
        /// </summary>
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public int LeftCount;
        [ProtoMember(3)]
        public int MaxCount;
        /// <summary>
        /// 可以做任务的状态值
        /// </summary>
        [ProtoMember(4)]
        public int state;
        /// <summary>
        /// 不记活跃值（0记活跃值，1不记活跃值）
        /// </summary>
        [ProtoMember(5)]
        public int NoCalActive;
    }
}
