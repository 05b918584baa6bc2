/*
 * Carries a role's summary as a protobuf message: identity, level, sex, occupation, goods and
 * dress lists, each field sent under its ProtoMember tag number.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RoleDataMini
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public string RoleName;
        [ProtoMember(4)]
        public int Level;
        [ProtoMember(5)]
        public int ChangeLifeLev;
        [ProtoMember(6)]
        public int RoleSex;
        /// <summary>
        /// protobuf-net writes nothing for a null or empty list, so either one arrives as null on
        /// the other side.
        /// </summary>
        [ProtoMember(7)]
        public List<GoodsData> GoodsDataList;
        [ProtoMember(8)]
        public List<GoodsData> DressList;
        [ProtoMember(9)]
        public List<int> DressShowList;
        [ProtoMember(10)]
        public int IsKeyGoods;
    }
}
