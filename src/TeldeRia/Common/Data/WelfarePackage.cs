using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data {
    /// <summary>福利礼包返回数据</summary>
    [ProtoContract]
    public class WelfarePackgeData {
        /// <summary>福利礼包id</summary>
        [ProtoMember(1)]
        public int id;
        /// <summary>福利礼包标题</summary>
        [ProtoMember(2)]
        public string Title = string.Empty;
        /// <summary>开始时间</summary>
        [ProtoMember(3)]
        public string StartTimeStr = string.Empty;
        /// <summary>结束时间</summary>
        [ProtoMember(4)]
        public string EndTimeStr = string.Empty;
        /// <summary>礼包类型(0福利类礼包,1促销类礼包)</summary>
        [ProtoMember(5)]
        public int Type;
        /// <summary>礼包限购数量</summary>
        [ProtoMember(6)]
        public int Number;
        /// <summary>促销类礼包角标显示(0为不显示，1为显示，2为显示低角标)</summary>
        [ProtoMember(7)]
        public int DiscountLable;
        /// <summary>充值活动的类型</summary>
        [ProtoMember(8)]
        public int RechargeID;
        /// <summary>支付限制的人群标识</summary>
        [ProtoMember(11)]
        public int LanguageRechargeType;
        /// <summary>礼包奖励描述(如:[物品配置ID,数量,0无绑1绑|物品配置ID,数量,0无绑1绑])</summary>
        [ProtoMember(9)]
        public string RewardStr = string.Empty;
        /// <summary>充值价格描述</summary>
        [ProtoMember(10)]
        public string PriceDescribe = string.Empty;
        /// <summary>当前语言环境的货币符号</summary>
        [ProtoMember(12)]
        public string CurrencySymbol = string.Empty;
    }
    
    /// <summary>福利礼包角色的购买信息</summary>
    [ProtoContract]
    public class WelfarePackgeBuyData {
        /// <summary>福利礼包id</summary> 
        [ProtoMember(1)]
        public int id;
        /// <summary>某个福利礼包的购买次数</summary> 
        [ProtoMember(2)]
        public int buyNum;
    }

    /// <summary>获取福利礼包列表数据请求</summary>
    [ProtoContract]
    public class WelfarePackgeDataListReqData {
        /// <summary>角色id</summary> 
        [ProtoMember(1)]
        public int roleId;
    }

    /// <summary>获取福利礼包列表数据返回</summary>
    [ProtoContract]
    public class WelfarePackgeDataListResData {
        /// <summary>角色id</summary> 
        [ProtoMember(1)]
        public int roleId;
        /// <summary>礼包列表</summary> 
        [ProtoMember(2)]
        public List<WelfarePackgeData> welfarePackgeList;
        /// <summary>玩家的购买信息</summary> 
        [ProtoMember(3)]
        public List<WelfarePackgeBuyData> playerBuyList;
    }

    /// <summary>福利礼包购买请求</summary>
    [ProtoContract]
    public class WelfarePackgeDataBuyReqData {
        /// <summary>角色id</summary> 
        [ProtoMember(1)]
        public int roleId;
        /// <summary>福利礼包id</summary> 
        [ProtoMember(2)]
        public int id;
    }

    /// <summary>福利礼包购买返回</summary>
    [ProtoContract]
    public class WelfarePackgeDataBuyResData {
        /// <summary>角色id</summary> 
        [ProtoMember(1)]
        public int roleId;
        /// <summary>商品id</summary> 
        [ProtoMember(2)]
        public int id;
        /// <summary>返回状态0成功 其他值客户端做表格提示</summary> 
        [ProtoMember(3)]
        public int result;
    }

    /// <summary>福利礼包通知(充值完成)</summary>
    [ProtoContract]
    public class WelfarePackgeDataBuyNotifyData {
        /// <summary>角色id</summary> 
        [ProtoMember(1)]
        public int roleId;
        /// <summary>福利礼包id</summary> 
        [ProtoMember(2)]
        public int id;
    }
}
