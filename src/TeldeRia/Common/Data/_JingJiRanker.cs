/*
 * Protobuf records for arena rankings: JingJiRankerGift pairs a rank with its reward goods, and
 * JingJiRankerList reports a level, a rank and a flag that marks the reward as claimed.
 */
using System.Collections.Generic;
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class JingJiRankerGift
    {
        [ProtoMember(1)]
        public int rank;
        [ProtoMember(2)]
        public List<GoodsData> item;
    }

    [ProtoContract]
    public class JingJiRankerList
    {
        [ProtoMember(1)]
        public int LevelID;
        [ProtoMember(2)]
        public int ranke;
        /// <summary>
        ///客户端返回的标志，所有的这个值必须设置成1（0x0001标记领取了领取了奖励）
        /// </summary>
        [ProtoMember(3)]
        public int flag;
    }

}
