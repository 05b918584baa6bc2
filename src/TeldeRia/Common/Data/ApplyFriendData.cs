/*
 * One friend request in a protobuf message: the other role's id, name, occupation, sex,
 * change-life level and level, when it was applied, and integer Agree and isEngaged values.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ApplyFriendData
    {
        [ProtoMember(1)]
        public int OtherRoleID;
        [ProtoMember(2)]
        public long ApplyTime;
        [ProtoMember(3)]
        public string OtherRoleName;
        [ProtoMember(4)]
        public int OtherOccupation;
        [ProtoMember(5)]
        public int RoleSex;
        [ProtoMember(6)]
        public int OtherChangeLifeLev;
        [ProtoMember(7)]
        public int OtherLevel;
        [ProtoMember(8)]
        public int Agree;
        [ProtoMember(9)]
        public int isEngaged;
    }
}
