using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 切磋大赛存储数据
    /// </summary>
    [ProtoContract]
    public class SoloAwardData
    {
        /// <summary>
        /// 数据库ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 DbID;

        /// <summary>
        /// 赠送道具者id
        /// </summary>
        [ProtoMember(2)]
        public Int32 FromRoleId;

        /// <summary>
        /// 接受者ID
        /// </summary>
        [ProtoMember(3)]
        public Int32 ToRoleId;

        /// <summary>
        /// 道具ID
        /// </summary>
        [ProtoMember(4)]
        public Int32 ItemId;

        /// <summary>
        /// 道具状态
        /// </summary>
        [ProtoMember(5)]
        public Int32 State;

        /// <summary>
        /// 道具背包ID
        /// </summary>
        [ProtoMember(6)]
        public Int64 ItemDbId;

        /// <summary>
        /// 道具送出时间
        /// </summary>
        [ProtoMember(7)]
        public Int64 StartTick;

        /// <summary>
        /// 道具开启结束时间
        /// </summary>
        [ProtoMember(8)]
        public Int64 EndTick;
    }
}
namespace Server.Data
{
    /// <summary>
    /// 切磋大赛开启数据
    /// </summary>
    [ProtoContract]
    public class SoloAwardOpenData
    {
        /// <summary>
        /// 数据库ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 DbID;

        /// <summary>
        /// 接受者ID
        /// </summary>
        [ProtoMember(2)]
        public Int32 RoleId;

        /// <summary>
        /// 道具ID
        /// </summary>
        [ProtoMember(3)]
        public Int32 ItemId;
        /// <summary>
        /// 道具种类
        /// </summary>
        [ProtoMember(4)]
        public Int32 ItemCategory;

        /// <summary>
        /// 体力道具可开启的数量
        /// </summary>
        [ProtoMember(5)]
        public Int32 OpenNum;

        /// <summary>
        /// 最大可开启天数
        /// </summary>
        [ProtoMember(6)]
        public Int32 OpenDay;
    }
}
