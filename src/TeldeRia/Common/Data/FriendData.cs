/*
 * Protobuf record of one friend entry: the other role's id, name, level, sex, occupation and
 * change-life level, plus friend value, grouping, type, guild id, online state, logout time and
 * relationship ids. FriendGroupingData holds these per grouping.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FriendData
    {
        [ProtoMember(1)]
        public int OtherRoleID;
        [ProtoMember(2)]
        public int MutualFriend;
        [ProtoMember(3)]
        public string OtherRoleName;
        [ProtoMember(4)]
        public int OtherLevel;
        [ProtoMember(5)]
        public int FriendValue;
        [ProtoMember(6)]
        public int FriendGrouping;
        [ProtoMember(7)]
        public int DbID;
        [ProtoMember(8)]
        public int OnlineState;
        [ProtoMember(9)]
        public int BHID;
        [ProtoMember(10)]
        public int FriendType;
        [ProtoMember(11)]
        public int LieHunSign;
        [ProtoMember(12)]
        public int RoleSex;
        /// <summary>
        /// An empty RelationshipList writes nothing on the wire, so a reader may see null instead
        /// of an empty list.
        /// </summary>
        [ProtoMember(13)]
        public List<int> RelationshipList;
        [ProtoMember(14)]
        public int Occupation;
        [ProtoMember(15)]
        public long LogoutTime;
        [ProtoMember(16)]
        public int FriendChangeLifeLev;
    }
}
