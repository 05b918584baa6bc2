/*
 * Gives a role id with an x and y position and a direction, all as ints.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MonsterRealiveData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int PosX;
        [ProtoMember(3)]
        public int PosY;
        [ProtoMember(4)]
        public int Direction;
    }
}
