/*
 * Describes a role's appearance: id, name, a dress-display string, a dress list, occupation, sex
 * and a goods list. The two GoodsData lists arrive as null when empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OpenServerAvatar
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public string RoleName;
        [ProtoMember(3)]
        public string DressShowControl;
        [ProtoMember(4)]
        public List<GoodsData> DressList;
        [ProtoMember(5)]
        public int Occupation;
        [ProtoMember(6)]
        public int RoleSex;
        [ProtoMember(7)]
        public List<GoodsData> GoodsDataList;
    }
}
