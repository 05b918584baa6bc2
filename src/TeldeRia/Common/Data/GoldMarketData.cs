/*
 * Carries gold-market state as a protobuf message: an int Close, gold amounts, a CheckGoldData
 * list, limits, a shop name and a shop time. Each ProtoMember number is a fixed wire tag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class GoldMarketData
    {
        [ProtoMember(1)]
        public int Close;
        [ProtoMember(2)]
        public long OperateGold;
        [ProtoMember(3)]
        public List<CheckGoldData> CheckGold;
        [ProtoMember(4)]
        public int Grid;
        [ProtoMember(5)]
        public int GetoutLimit;
        [ProtoMember(6)]
        public string ShopName;
        [ProtoMember(7)]
        public long ShopTime;

        /// <summary>
        /// Value of Close.
        /// </summary>
        public enum OPEN_STATE
        {
            /// <summary>
            /// Close is a plain int, so matching it needs a cast: (int)OPEN_STATE.CLEAR_CLOSE is 1.
            /// The nested enum is not a ProtoMember and does not change the wire format.
            /// </summary>
            CLEAR_CLOSE = 1,
        }
    }
}
