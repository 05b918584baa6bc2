/*
 * Protobuf message carrying a single integer state field.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class UserCommentData
    {
        [ProtoMember(1)]
        public int State;
    }
}
