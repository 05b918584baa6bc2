using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShopSaleGoodsData
    {
        [ProtoMember(1)]
        public int sign;
        [ProtoMember(2)]
        public List<MarketGoodsData> GoodsData;

        /// <summary>
        /// Request type of SaleGoodDataRequest that takes every item off the shelves.
        /// </summary>
        public enum TypeMode
        {
            Close = 3,
        }

        /// <summary>
        /// Failure codes in sign (0 is success).
        /// </summary>
        public enum ClientBack
        {
            CLEAR_ITEM_ERROR = 1,
            CLEAR_NULL_DATA_ERROR = 2,
            FREE_GRID_ERROR = 3,
            PLAN_ERROR = 4,
            GOODS_NUM_ERROR = 5,
            SPLIT_ERROR = 6,
            SHELVES_ERROR = 7,
            KNAPSAC_FULL_ERROR = 8,
            GOLD_MIN = 9,
            ROLE_LEVEL = 10,
            TYPE_ERROR = 11,
            OPERATEGOLD_ERROR = 12,
            CLOSE_ERROR = 13,
            KNAPSAC_FULL_ERROR2 = 14,
            SHOP_CLOSE = 15,
            NOT_ENOUGH_POINT = 16,
        }
    }
}
