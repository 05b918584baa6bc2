using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 兑换幸运道具
    /// </summary>
    [ProtoContract]
    public class ExchangeItemData
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        [ProtoMember(1)]
        public long goodsId;

        /// <summary>
        /// 物品数量
        /// </summary>
        [ProtoMember(2)]
        public int goodsNum;
    }

    /// <summary>
    /// 兑换幸运道具
    /// </summary>
    [ProtoContract]
    public class ExchangeLuckyData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// 物品列表
        /// </summary>
        [ProtoMember(2)]
        public List<ExchangeItemData> goodList;
    }

    /// <summary>
    /// 客户端订单生成请求数据
    /// </summary>
    [ProtoContract]
    public class ServerExchangeOrderResultData
    {
        /// <summary>
        /// Starts as an empty string while strMD5 starts null; readers should treat both as
        /// possibly empty.
        /// </summary>
        [ProtoMember(1)]
        public string strState = string.Empty;

        [ProtoMember(2)]
        public long lTime;

        /// <summary>
        /// Null until set; a null string is not written to the wire.
        /// </summary>
        [ProtoMember(3)]
        public string strMD5;
    }
}
