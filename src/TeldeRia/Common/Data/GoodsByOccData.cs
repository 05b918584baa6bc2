/*
 * Protobuf record pairing an occupation ID with one GoodsData item; goodsData stays null until
 * assigned.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data {
    /// <summary>
    /// 表“goodsbyocc”的数据结构。
    /// </summary>
    [ProtoContract]
    public class GoodsByOccData {
        [ProtoMember(1)]
        public int occupation = 0; //职业ID
        [ProtoMember(2)]
        public GoodsData goodsData = null; //道具数据  
    }
}
