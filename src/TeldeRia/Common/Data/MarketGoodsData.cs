/*
 * Wraps a GoodsData together with a role id, a long reference price, two int fields, a list of
 * following role ids and a tick value. An empty fllowRole list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MarketGoodsData
    {
        [ProtoMember(1)]
        public GoodsData GoodsData;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public long referencePrice;
        [ProtoMember(4)]
        public int overdue;
        [ProtoMember(5)]
        public List<int> fllowRole;
        [ProtoMember(6)]
        public int follow;
        [ProtoMember(7)]
        public long publiccityTicks;
    }
}
