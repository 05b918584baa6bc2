/*
 * Protobuf message with a month card's error code, ownership flag, current day, claimed-award
 * string and remaining days.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    //月卡全返数据
    [ProtoContract]
    public class YueKaData
    {
        [ProtoMember(1)]
        public int ErrCode;
        //是否签到月卡
        [ProtoMember(2)]
        public bool HasYueKa;
        //当前的天数
        [ProtoMember(3)]
        public int CurrDay;
        //已经领取每天奖励的索引
        [ProtoMember(4)]
        public string AwardInfo;
        /// <summary>
        /// //月卡剩余次数
        /// </summary>
        [ProtoMember(5)]
        public int RemainDay;
        /// <summary>
        /// Sets defaults so AwardInfo starts empty rather than null; the other assignments repeat
        /// the default values of their types.
        /// </summary>
        public YueKaData()
        {
            HasYueKa = false;
            CurrDay = 0;
            AwardInfo = string.Empty;
            RemainDay = 0;
            ErrCode=0;
        }
    }
}
