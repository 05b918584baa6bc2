/*
 * Sends a key id, a nested PalaeoidTime, an apply count and two int state fields in one
 * notification.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidApplyNotify
    {
        [ProtoMember(1)]
        public int KeyID;
        [ProtoMember(2)]
        public PalaeoidTime time;
        [ProtoMember(3)]
        public int applynum;
        [ProtoMember(4)]
        public int myselfapplystate;
        [ProtoMember(5)]
        public int activestate;
    }
}
