using System.Collections.Generic;
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 用于外部对象交互传输数据客户端接收物资运输保存的数据
    /// time:2013-02-26
    /// </summary>
    [ProtoContract]
    public class FreightTaskSaveClientData
    {
        /// <summary>
        /// 服务器 给的返回值 0 可以跑商  1用户使用的是老任务  2 用户没有任务可使用 3 该区的物资运输没有开启  14刷新物资运输  15呼叫支援
        /// </summary>
        [ProtoMember(1)]
        public int ret;
        [ProtoMember(2)]
        public int frightID;//任务ID
        [ProtoMember(3)]
        public int seekHelpCount;//请求的次数
        [ProtoMember(4)]
        public int helpingOthersCount;//帮助他人的次数
        [ProtoMember(5)]
        public int feasibiityCount = 0;//可发布的任务次数
        /// <summary>
        /// Both order lists are initialized, so an empty list deserializes as empty rather than
        /// null.
        /// </summary>
        [ProtoMember(6)]
        public List<CurrentOrderClientData> currentPresent = new List<CurrentOrderClientData>();//正在进行的预约任务
        [ProtoMember(7)]
        public List<CurrentOrderClientData> currentOrder = new List<CurrentOrderClientData>();//正在进行的但订单
        [ProtoMember(8)]
        public long reachTime;//倒计时 剩余时间
    }

    /// <summary>
    /// 用于外部对象交互传数据 客户端申发订单成功保存的数据
    /// </summary>
    [ProtoContract]
    public class FirmOrderClientData
    {
        [ProtoMember(1)]
        public int ret;
        [ProtoMember(2)]
        public int freightID;//任务ID
        [ProtoMember(3)]
        public int id;//订单ID
        [ProtoMember(4)]
        public int goodsID;//订单物品id
        [ProtoMember(5)]
        public int goodsCount;//订单物品数量
        [ProtoMember(6)]
        public int helpingOthersCount;//帮助他人的次数
        [ProtoMember(7)]
        public long OverTime;//订单的时间结束
        [ProtoMember(8)]
        public List<CurrentOrderClientData> currentPresent = new List<CurrentOrderClientData>();//正在进行的预约任务
        [ProtoMember(9)]
        public int armRid;
        /// <summary>
        /// Defaults to empty, so an absent reward reads as an empty string, not null.
        /// </summary>
        [ProtoMember(10)]
        public string helpFillReward = string.Empty;//订单的奖励

    }
    /// <summary>
    /// 服务器广播消息给客户端玩家的时候包含了多个玩家的任务信息
    /// 时间：2013-03-04
    /// </summary>
    [ProtoContract]
    public class CurrentOrderClientData
    {
        /// <summary>
        /// The sign encodes the kind: ID 5 is a support order, ID -5 a reservation order.
        /// </summary>
        [ProtoMember(1)]
        public int ID;//订单 请求ID，这里正数是支援订单，负数是预约订单
        [ProtoMember(2)]
        public int goodsID;//物品
        [ProtoMember(3)]
        public int fillNumber;//该订单已经补货数量
        /// <summary>
        /// Quantity still missing is needNumber - fillNumber, e.g. 10 - 3 = 7.
        /// </summary>
        [ProtoMember(4)]
        public int needNumber;//要补数量物品的总数量
        /// <summary>
        /// A broadcast carries several players' orders, so one list mixes 0 (own) and 1 (others').
        /// </summary>
        [ProtoMember(5)]
        public int signHelp;//该订单标识是自己的订单还是别人的订单0代表自己的订单，1代表其他玩家的订单
        [ProtoMember(6)]
        public int state;//订单状态
        [ProtoMember(7)]
        public string fillReward = string.Empty;//预约-支援上限增加
        [ProtoMember(8)]
        public long canHelpTime;//订单协助 冷却倒计时
    }
    /// <summary>
    /// 外部接口交互数据
    /// 玩家帮助他人补货，有他人服务器发来的数据
    /// 时间：2013-03-04
    /// </summary>
    [ProtoContract]
    public class RequestFillDataClient
    {
        /// <summary>
        /// roleID names the filler; info carries the filler again as fillRoleID.
        /// </summary>
        [ProtoMember(1)]
        public int roleID;//补货人的ID
        [ProtoMember(2)]
        public RequestFillInfo info;//补货请求的信息
    }
    /// <summary>
    /// 外部接口交互数据
    /// 玩家补货相应的请求信息
    /// 时间：2013-03-05
    /// </summary>
    [ProtoContract]
    public class RequestFillInfo
    {
        [ProtoMember(1)]
        public int fillRoleID;//补货人ID
        /// <summary>
        /// Only 0, 1 and 2 are defined by its comment.
        /// </summary>
        [ProtoMember(2)]
        public int fillType;//补货的类型0自主补货，1定向补货，2匹配补货
        [ProtoMember(3)]
        public int freightID;//订单所属的用户的ID
        [ProtoMember(4)]
        public int id;//订单的ID
        [ProtoMember(5)]
        public int taskID;//任务ID
    }
}
