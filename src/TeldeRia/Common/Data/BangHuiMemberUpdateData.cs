/*
 * Protobuf update carrying one BangHuiMemberData together with an integer State and a CombatForce
 * value.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BangHuiMemberUpdateData
    {
        [ProtoMember(1)]
        public BangHuiMemberData Member;
        [ProtoMember(2)]
        public int State;
        [ProtoMember(3)]
        public int CombatForce;
    }
}
