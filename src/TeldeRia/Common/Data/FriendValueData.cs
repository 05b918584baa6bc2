/*
 * Protobuf pair of a friend's role id and its FriendValue.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FriendValueData
    {
        [ProtoMember(1)]
        public int FriendRoleID;
        [ProtoMember(2)]
        public int FriendValue;
    }
}
