/*
 * Protobuf-net contracts for offer award data. OfferAwardData describes one award: its owner,
 * level, type, timing fields, the IDs in AcceptList, and one Retrieve amount per resource.
 * OfferAwardCacheInfo groups a list of OldResourceInfoEx entries and a list of
 * OfferAwardRevengeInfo entries, each entry nesting a FriendData, alongside a ret code and a range
 * value.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OfferAwardData
    {
        [ProtoMember(1)]
        public int ID;

        [ProtoMember(2)]
        public int RoleID;

        [ProtoMember(3)]
        public int RewardLevel;

        [ProtoMember(4)]
        public int Condition;

        [ProtoMember(5)]
        public int Type;

        [ProtoMember(6)]
        public long ReleaseTime;

        [ProtoMember(7)]
        public long CoolingTime;

        /// <summary>
        /// AcceptList starts as an empty list rather than null, so callers can add to it without a
        /// null check.
        /// </summary>
        [ProtoMember(8)]
        public List<int> AcceptList = new List<int>();

        [ProtoMember(9)]
        public int RewardDomans;

        /// <summary>
        /// Tags 10 to 19 each carry one int Retrieve amount. The tag numbers, not the names,
        /// identify these fields on the wire, so renumbering one breaks decoding by any peer that
        /// still uses the old numbers.
        /// </summary>
        [ProtoMember(10)]
        public int RetrieveBandDiamond;

        [ProtoMember(11)]
        public int RetrieveExp;

        [ProtoMember(12)]
        public int RetrieveMoney;

        [ProtoMember(13)]
        public int RetrieveBandMoney;

        [ProtoMember(14)]
        public int RetrieveMoJing;

        [ProtoMember(15)]
        public int RetrieveChengjiu;

        [ProtoMember(16)]
        public int RetrieveShengWang;

        [ProtoMember(17)]
        public int RetrieveZhanGong;

        [ProtoMember(18)]
        public int RetrieveXingHun;

        [ProtoMember(19)]
        public int RetrieveYuanSuFenMo;

        [ProtoMember(20)]
        public int ActType;

        /// <summary>
        /// CDSurplusTime is a long, like ReleaseTime and CoolingTime, while the other numeric
        /// fields are ints.
        /// </summary>
        [ProtoMember(21)]
        public long CDSurplusTime;
    }
}

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 悬赏仇敌信息
    /// </summary>
    [ProtoContract]
    public class OfferAwardRevengeInfo
    {
        [ProtoMember(1)]
        public long PayMoney;

        [ProtoMember(2)]
        public long PayDiamond;

        [ProtoMember(3)]
        public long PayExp;

        /// <summary>
        /// Enemy has no initializer, so it is null on a new instance.
        /// </summary>
        [ProtoMember(4)]
        public FriendData Enemy;
    }
}

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 旧资源找回 资源列表
    /// </summary>
    [ProtoContract]
    public class OldResourceInfoEx
    {
        /// <summary>
        /// This nested OldResourceInfo is created up front, so it is never null on a freshly
        /// constructed instance.
        /// </summary>
        [ProtoMember(1)]
        public OldResourceInfo OldResourceInfoList = new OldResourceInfo();

        [ProtoMember(2)]
        public int Cost;
    }
}

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 悬赏缓存数据
    /// </summary>
    [ProtoContract]
    public class OfferAwardCacheInfo
    {
        [ProtoMember(1)]
        public int ret;

        [ProtoMember(2)]
        public List<OldResourceInfoEx> OfferAwardRetrieveInfoList = new List<OldResourceInfoEx>();

        /// <summary>
        /// 悬赏仇敌信息
        /// </summary>
        [ProtoMember(3)]
        public List<OfferAwardRevengeInfo> OfferAwardRevengeInfoList = new List<OfferAwardRevengeInfo>();

        /// <summary>
        /// A fresh instance starts with range set to 50 before any decoded value is applied.
        /// </summary>
        [ProtoMember(4)]
        public int range = 50;

    }
}
