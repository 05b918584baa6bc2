using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 跑环任务数据
    /// </summary>
    [ProtoContract]
    public class TransTaskData
    {
        /// <summary>
        /// 跑环任务
        /// </summary>
        [ProtoMember(1)]
        public List<TaskData> TransTask;

        /// <summary>
        /// 当前任务编号
        /// </summary>
        [ProtoMember(2)]
        public int CurrTransTaskIndex;

        /// <summary>
        /// 跑环截止时间
        /// </summary>
        [ProtoMember(3)]
        public Int64 OverTime;
    }
}
