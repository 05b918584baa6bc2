/*
 * Protobuf message with one guild's full details: its id, name, bulletin, BZ role name and id,
 * member list, buildings, and totals for members, combat force, money and daily activity.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BangHuiDetailData
    {
        [ProtoMember(1)]
        public int BHID;
        /// <summary>
        /// MgrItemList holds BangHuiMemberData entries; TotalNum is a separate field and is not
        /// derived from this list's length.
        /// </summary>
        [ProtoMember(2)]
        public List<BangHuiMemberData> MgrItemList;
        [ProtoMember(3)]
        public string BHName;
        [ProtoMember(4)]
        public string BHBulletin;
        [ProtoMember(5)]
        public List<BangHuiBuildingItemData> Buildings;
        [ProtoMember(6)]
        public int TotalNum;
        [ProtoMember(7)]
        public int totalcombatforce;
        [ProtoMember(8)]
        public int IsVerify;
        [ProtoMember(9)]
        public int TotalMoney;
        [ProtoMember(10)]
        public string BZRoleName;
        [ProtoMember(11)]
        public int TotalDailyActive;
        [ProtoMember(12)]
        public int BZRoleID;
    }
}
