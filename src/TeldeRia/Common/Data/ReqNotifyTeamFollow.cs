/*
 * Pairs a role id with an int ticks value.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ReqNotifyTeamFollow
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int ticks;
    }
}
