/*
 * Protobuf message carrying an equipment property sheet: combat force, grade, move speed and
 * dozens of attack, defence, critical, element and control values, ending with a map of combat
 * force by type. Most values are doubles, a few are ints and one is a float. Tags 1–56 fix each
 * field's wire identity, so a new field needs a new, unused tag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class EquipPropsData
    {
        /// <summary>
        /// MoverSpeed is a float (fixed 32 bits) while most neighbours are doubles (fixed 64 bits);
        /// changing its type changes the wire encoding.
        /// </summary>
        [ProtoMember(1)]
        public float MoverSpeed;
        [ProtoMember(2)]
        public int CombatForce;
        [ProtoMember(3)]
        public int EquipGrade;
        [ProtoMember(4)]
        public double MinAttack;
        [ProtoMember(5)]
        public double MaxAttack;
        [ProtoMember(6)]
        public double MinMAttack;
        [ProtoMember(7)]
        public double MaxMAttack;
        [ProtoMember(8)]
        public double MaxHP;
        [ProtoMember(9)]
        public double MinDefense;
        [ProtoMember(10)]
        public double MinMDefense;
        [ProtoMember(11)]
        public double Hit;
        /// <summary>
        /// HitVMagic and MagicDodge are ints, sent as varints, unlike Hit and Dodge; switching them
        /// to double would break reading older payloads.
        /// </summary>
        [ProtoMember(12)]
        public int HitVMagic;
        [ProtoMember(13)]
        public double Dodge;
        [ProtoMember(14)]
        public int MagicDodge;
        [ProtoMember(15)]
        public double Strength;
        [ProtoMember(16)]
        public double Dexterity;
        [ProtoMember(17)]
        public double Constitution;
        [ProtoMember(18)]
        public double Intelligence;
        [ProtoMember(19)]
        public double AddPHCriPercent;
        /// <summary>
        /// PHCriV and MGCriV are ints while DePHCriV and DeMGCriV are doubles, so the paired names
        /// do not share a wire type.
        /// </summary>
        [ProtoMember(20)]
        public int PHCriV;
        [ProtoMember(21)]
        public double AddMGCriPercent;
        [ProtoMember(22)]
        public int MGCriV;
        [ProtoMember(23)]
        public int Luck;
        [ProtoMember(24)]
        public double MaxMP;
        /// <summary>
        /// The four TEMP values pair with Strength, Dexterity, Constitution and Intelligence at
        /// tags 15–18; tag 26 is spelled TEMPIntelligsence, and callers must use that spelling.
        /// </summary>
        [ProtoMember(25)]
        public double TEMPStrength;
        [ProtoMember(26)]
        public double TEMPIntelligsence;
        [ProtoMember(27)]
        public double TEMPDexterity;
        [ProtoMember(28)]
        public double TEMPConstitution;
        [ProtoMember(29)]
        public double DePHCriV;
        [ProtoMember(30)]
        public double DePHCriPercent;
        [ProtoMember(31)]
        public double DeMGCriV;
        [ProtoMember(32)]
        public double DeMGCriPercent;
        /// <summary>
        /// The five element damages here (tags 33–37), the De resistances (38–42) and the IgnoreDe
        /// values (51–55) all follow the same order: fire, electricity, wind, ice, poison.
        /// </summary>
        [ProtoMember(33)]
        public double FireDamageV;
        [ProtoMember(34)]
        public double ElectricityDamageV;
        [ProtoMember(35)]
        public double WindDamageV;
        [ProtoMember(36)]
        public double IceDamageV;
        [ProtoMember(37)]
        public double PoisonDamageV;
        [ProtoMember(38)]
        public double DeFireV;
        [ProtoMember(39)]
        public double DeElectricityV;
        [ProtoMember(40)]
        public double DeWindV;
        [ProtoMember(41)]
        public double DeIceV;
        [ProtoMember(42)]
        public double DePoisonV;
        [ProtoMember(43)]
        public double DecreaseInjurePercent;
        [ProtoMember(44)]
        public double DecreaseMagicInjurePercent;
        /// <summary>
        /// The De and Reinf control values form matching triples, Dizziness, Immobilize and
        /// SlowDown, at tags 45–47 and 48–50.
        /// </summary>
        [ProtoMember(45)]
        public double DeDizziness;
        [ProtoMember(46)]
        public double DeImmobilize;
        [ProtoMember(47)]
        public double DeSlowDown;
        [ProtoMember(48)]
        public double ReinfDizziness;
        [ProtoMember(49)]
        public double ReinfImmobilize;
        [ProtoMember(50)]
        public double ReinfSlowDown;
        [ProtoMember(51)]
        public double IgnoreDeFireV;
        [ProtoMember(52)]
        public double IgnoreDeElectricityV;
        [ProtoMember(53)]
        public double IgnoreDeWindV;
        [ProtoMember(54)]
        public double IgnoreDeIceV;
        [ProtoMember(55)]
        public double IgnoreDePoisonV;
        /// <summary>
        /// An empty map writes nothing on the wire, so a reader may get null here instead of an
        /// empty dictionary.
        /// </summary>
        [ProtoMember(56)]
        public Dictionary<int, int> TypeCombatForce;
    }
}
