/*
 * Holds the same name and num fields as RedPacketMinRole, without sec, so here they sit under tags
 * 1 and 2.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RedPacketMinRoleNoTime
    {
        [ProtoMember(1)]
        public string name;
        [ProtoMember(2)]
        public int num;
    }
}
