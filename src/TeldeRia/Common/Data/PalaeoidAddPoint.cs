/*
 * Carries a string parameter and an int successionkill count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidAddPoint
    {
        [ProtoMember(1)]
        public string paramate1;
        [ProtoMember(2)]
        public int successionkill;
    }
}
