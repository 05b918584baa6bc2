/*
 * Protobuf wrapper for a list of MessageTypeNotify entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FightMessage
    {
        [ProtoMember(1)]
        public List<MessageTypeNotify> value;
    }
}
