/*
 * Protobuf message naming one role by its roleID.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FollowLeader
    {
        [ProtoMember(1)]
        public int roleID;
    }
}
