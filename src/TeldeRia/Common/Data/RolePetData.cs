/*
 * Protobuf message for one pet: the nested PetClientData plus invite level, icon, gender, types,
 * limits and upgrade costs, each under its ProtoMember tag.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RolePetData
    {
        /// <summary>
        /// A nested message, left null when the sender omits it.
        /// </summary>
        [ProtoMember(1)]
        public PetClientData ClientPetData;
        [ProtoMember(2)]
        public int PetCanBeInvitedLevel;
        [ProtoMember(3)]
        public string PetIcon;
        [ProtoMember(4)]
        public int Gender;
        [ProtoMember(5)]
        public int AttackType;
        [ProtoMember(6)]
        public int PetCharacterType;
        [ProtoMember(7)]
        public int PetMaxLife;
        [ProtoMember(8)]
        public int PetMaxHuoli;
        [ProtoMember(9)]
        public long PetUpgradeExp;
        [ProtoMember(10)]
        public int PetUpgradeHuoli;
    }
}
