/*
 * Protobuf-net message describing one role: its ID and three stat ints, its wing data, a goods
 * list, and two dress lists.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class NotifyTeamRoleData
    {
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public int CombatForce;

        [ProtoMember(3)]
        public int InnerBeauty;

        [ProtoMember(4)]
        public int Practice;

        [ProtoMember(5)]
        public WingData WingData = new WingData();

        [ProtoMember(6)]
        public List<GoodsData> GoodsData = new List<GoodsData>();

        /// <summary>
        /// Unlike WingData and GoodsData above, DressList and DressShowList have no initializer, so
        /// they are null on a new instance.
        /// </summary>
        [ProtoMember(7)]
        public List<GoodsData> DressList;

        [ProtoMember(8)]
        public List<int> DressShowList;
    }
}
