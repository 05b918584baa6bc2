using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 匹配队伍等待数据(更新中的)
    /// </summary>
    [ProtoContract]
    public class MatchUpdateData
    {
        /// <summary>
        /// 开始后倒计时为0
        /// </summary>
        [ProtoMember(1)]
        public Int32 CountDown;

        /// <summary>
        /// 队伍中全部角色集合
        /// </summary>
        [ProtoMember(2)]
        public List<MatchMemData> MemListData;
    }
}
