using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 变身属性
    /// </summary>
    [ProtoContract]
    public class TransfigurationClientData
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 变身ID
        /// </summary>
        [ProtoMember(2)]
        public int ID;
        /// <summary>
        /// 变身类型 1标准怪，2坐骑
        /// </summary>
        [ProtoMember(3)]
        public int Type;  
        /// <summary>
        /// 剩余时间
        /// </summary>
        [ProtoMember(4)]
        public int Remaintime;
        /// <summary>
        /// 当前状态    true  开
        /// </summary>
        public bool bStart = false;
    }

    /// <summary>
    /// 服务器同步属性到客户端
    /// </summary>
    [ProtoContract]
    public class MonsterTransfigurationData
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 怪物ID
        /// </summary>
        [ProtoMember(2)]
        public int ID;
        /// <summary>
        /// 变化时间
        /// </summary>
        [ProtoMember(3)]
        public Int64 StartTime;
    }
}
