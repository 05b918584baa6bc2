/*
 * Carries a long sec, a name and an int num.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RedPacketMinRole
    {
        [ProtoMember(1)]
        public long sec;
        [ProtoMember(2)]
        public string name;
        [ProtoMember(3)]
        public int num;
    }
}
