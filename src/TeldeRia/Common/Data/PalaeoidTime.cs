using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// PalaeoidApplyNotify.time: sign-up start and end and the fight start, in seconds since midnight.
    /// </summary>
    [ProtoContract]
    public class PalaeoidTime
    {
        [ProtoMember(1)]
        public int start;
        [ProtoMember(2)]
        public int end;
        [ProtoMember(3)]
        public int fightstart;
    }
}
