using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 刷新申请中组队数据
    /// </summary>
    [ProtoContract]
    public class RefreshRequestTeam
    {
        /// <summary>
        /// 自己的RoleID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 对方的集合
        /// </summary>
        [ProtoMember(2)]
        public List<Int32> RequestList;
    }
}
