/*
 * Sends five ints in one notification: a type, an addorsub value, a value, a percent and a flutter
 * field.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MessageTypeNotify
    {
        [ProtoMember(1)]
        public int type;
        [ProtoMember(2)]
        public int addorsub;
        [ProtoMember(3)]
        public int value;
        [ProtoMember(4)]
        public int percent;
        [ProtoMember(5)]
        public int flutter;
    }
}
