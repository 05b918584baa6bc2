using ProtoBuf;
using System;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Time:2014-7-31
    /// 客户端Tooltip扩展消息使用
    /// </summary>
    [ProtoContract]
    public class TreasureMapAttribute//下发的二级属性
    {
        /// <summary>
        /// The only field here; the client tooltip reads the map id from it.
        /// </summary>
        [ProtoMember(1)]
        public Int32 configNumber;      //藏宝图地图ID          
    }
}
