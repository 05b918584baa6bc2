/*
 * Carries a trigger type and a zone id as two int fields.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LaPaTrigger
    {
        [ProtoMember(1)]
        public int TriggerType;
        [ProtoMember(2)]
        public int ZoneID;
    }
}
