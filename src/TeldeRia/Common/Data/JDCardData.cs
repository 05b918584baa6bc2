/*
 * Protobuf record for redeeming a card item: the role and item, the card's face value, the
 * claimant's personal and payment details, the card credentials, expiry state and remaining days.
 */
using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 京东卡数据结构
    /// </summary>
    /// 京东卡领取数据 
    [ProtoContract]
    public class JDCardData
    {
        [ProtoMember(1)]
        public int  roleId ;//角色id
        [ProtoMember(2)]
        public int itemId;//京东卡物品id
        [ProtoMember(3)]
        public int jdCardMoney;//京东卡面值
        [ProtoMember(4)]
        public string realName = string.Empty;//真实姓名
        /// <summary>
        /// realName, idCard, alipayId and address are plain strings that each start empty rather
        /// than null.
        /// </summary>
        [ProtoMember(5)]
        public string  idCard= string.Empty;//身份证号
        [ProtoMember(6)]
        public string alipayId = string.Empty;//支付宝账号
        [ProtoMember(7)]
        public string address = string.Empty;//邮寄地址
        /// <summary>
        /// A per-server daily exchange cap travels inside the same record as the individual
        /// request.
        /// </summary>
        [ProtoMember(8)]
        public int maxExchangeNum;//该服务器今日比京东卡最大的兑换数量
        [ProtoMember(9)]
        public string  JDCardId=string.Empty;//请求参数
        [ProtoMember(10)]
        public string JDCardKey = string.Empty;//请求参数
        [ProtoMember(11)]
        public int JDCardState;//京东卡是否快到期（2：快到期，1：已到期，0：未到期）
        [ProtoMember(12)]
        public int Delaydays;//京东卡使用期限（剩余时间）
        /// <summary>
        /// itemUid is a 64-bit value kept separate from the int itemId.
        /// </summary>
        [ProtoMember(13)]
        public long itemUid;
        [ProtoMember(14)]
        public int Type;
    }
}
