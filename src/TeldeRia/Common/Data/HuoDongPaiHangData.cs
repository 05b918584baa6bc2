using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///     活动数据结构
    /// </summary>
    /// 排行数据结构
    [ProtoContract]
    public class HuoDongPaiHangData
    {
        [ProtoMember(1)]
        public int RoleID; //角色id
        [ProtoMember(2)]
        public string RoleName ;//角色名
        [ProtoMember(3)]
        public int ZoneID ;//区ID
        /// <summary>
        /// Selects which ranking this row belongs to; rank and score are only comparable between
        /// rows of the same Type.
        /// </summary>
        [ProtoMember(4)]
        public int Type;//那种排行类型  0是合服活动积分排行 1127_2016前3个月积分排行
        [ProtoMember(5)]
        public int PaiHang;//排行第几
        /// <summary>
        /// Kept as a string; no time parsing happens in this type.
        /// </summary>
        [ProtoMember(6)]
        public string PaiHangTime;//排行时间
        [ProtoMember(7)]
        public int PaiHangValue;//排行的积分
    }
}
