/*
 * Describes one recommended role: name, occupation, sex, level, offline time, position string,
 * signature, BHName, role id and common-friend count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RecommendFriendData
    {
        [ProtoMember(1)]
        public string RoleName;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public int RoleSex;
        [ProtoMember(4)]
        public int Level;
        /// <summary>
        /// OfflineTime is a long tick value, while GpsPos travels as a plain string.
        /// </summary>
        [ProtoMember(5)]
        public long OfflineTime;
        [ProtoMember(6)]
        public string GpsPos;
        [ProtoMember(7)]
        public string Signature;
        [ProtoMember(8)]
        public string BHName;
        [ProtoMember(9)]
        public int RoleID;
        [ProtoMember(10)]
        public int CommonFriendNum;
    }
}
