/*
 * Protobuf pair of a role id with its MatchInfoMasterData.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FiltrateMasterInforData
    {
        [ProtoMember(1)]
        public int roleId;
        [ProtoMember(2)]
        public MatchInfoMasterData info;
    }
}
