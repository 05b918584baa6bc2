/*
 * Protobuf-net contracts for new-zone event data. NewZoneActiveData carries an event's state
 * together with a ranking made of PaiHangItemData entries. NewZoneUpLevelData wraps a list of
 * NewZoneUpLevelItemData entries, each holding a LeftNum count and a GetAward flag.
 */
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// 新区庆典活动数据
/// </summary>
namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 新区庆典活动数据
    /// </summary>
    [ProtoContract]
    public class NewZoneActiveData
    {
        [ProtoMember(1)]
        public int YuanBao;

        [ProtoMember(2)]
        public int ActiveId;

        [ProtoMember(3)]
        public int GetState;

        /// <summary>
        /// Ranklist has no initializer, so it is null on a new instance until a list is assigned or
        /// decoded.
        /// </summary>
        [ProtoMember(4)]
        public List<PaiHangItemData> Ranklist;
    }

    /// <summary>
    /// 新区升级奖励项
    /// </summary>
    [ProtoContract]
    public class NewZoneUpLevelItemData
    {
        [ProtoMember(1)]
        public int LeftNum;

        [ProtoMember(2)]
        public bool GetAward;
    }

    /// <summary>
    /// 新区升级奖励
    /// </summary>
    [ProtoContract]
    public class NewZoneUpLevelData
    {
        /// <summary>
        /// Items also starts null. A reader should check it before it iterates.
        /// </summary>
        [ProtoMember(1)]
        public List<NewZoneUpLevelItemData> Items;
    }
}
