/*
 * Pairs a role id with a nested MatchInfoMasterData message.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MasterInforData
    {
        [ProtoMember(1)]
        public int roleId;
        [ProtoMember(2)]
        public MatchInfoMasterData info;
    }
}
