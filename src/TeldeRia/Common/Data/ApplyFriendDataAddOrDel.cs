/*
 * Wraps one ApplyFriendData with an integer Type for the receiver to act on.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ApplyFriendDataAddOrDel
    {
        [ProtoMember(1)]
        public int Type;
        [ProtoMember(2)]
        public ApplyFriendData ApplyData;
    }
}
