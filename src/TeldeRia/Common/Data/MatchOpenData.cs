using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 匹配队伍等待数据(初始化的时候)
    /// </summary>
    [ProtoContract]
    public class MatchOpenData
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

        /// <summary>
        /// 竞技场任务编号
        /// </summary>
        [ProtoMember(3)]
        public int taskID;

    }
}
