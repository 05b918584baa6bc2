/*
 * Protobuf pair of a role id and its integer BattleState.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BattleStateData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int BattleState;
    }
}
