using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 组队目的数据
    /// </summary>
    [ProtoContract]
    public class TeamTargetData
    {
        /// <summary>
        /// 1辉煌神殿吧
        /// 2夔牛岛
        /// 3素女塔
        /// 4竞技场
        /// 5组队匹配
        /// 6试练之地
        /// </summary>
        [ProtoMember(1)]
        public Int32 MatchType;

        /// <summary>
        /// 1,2,3自动匹配
        /// </summary>
        [ProtoMember(2)]
        public Int32 AutoMatch;

        /// <summary>
        /// 匹配等级范围(最高等级)
        /// </summary>
        [ProtoMember(3)]
        public Int32 MatchMaxLevel = 999;

        /// <summary>
        /// 匹配等级范围(最低等级)
        /// </summary>
        [ProtoMember(4)]
        public Int32 MatchMinLevel;
    }
}
