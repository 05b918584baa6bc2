/*
 * Declares two protobuf contracts with plain public fields: one with per-player points and a name,
 * and one with an applicant's role, name, level, profession and combat force.
 */
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidPlayerInfor
    {
        /// <summary>
        /// Each ProtoMember number, not the field name, identifies the value on the wire, so
        /// renumbering breaks reading of earlier serialized data.
        /// </summary>
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int occupation;
        [ProtoMember(3)]
        public int fightpoint;
        [ProtoMember(4)]
        public int restspoint;
        [ProtoMember(5)]
        public string name= string.Empty;
    }

    [ProtoContract]
    public class BangHuiMemberApplyData
    {
        [ProtoMember(1)]
        public int RoleId;
        [ProtoMember(2)]
        public string Name = string.Empty;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int profession; //职业
        [ProtoMember(5)]
        public int CombatForce; //战斗力
    }
}
