/*
 * Describes one monster entity: ids, type, life values, pet fields, two level fields, a position,
 * skills, a birth tick, buffs and a team. LifeV and MaxLifeV are doubles and go on the wire as
 * 64-bit fixed fields. The other numbers are ints or longs and go as varints.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MonsterData
    {
        [ProtoMember(1)]
        public int ExtensionID;
        [ProtoMember(2)]
        public int MasterRoleID;
        [ProtoMember(3)]
        public int MonsterType;
        [ProtoMember(4)]
        public int RoleID;
        [ProtoMember(5)]
        public int MonsterTaskRoleID;
        [ProtoMember(6)]
        public MonsterTransfigurationData MonsterTransfiguration;
        [ProtoMember(7)]
        public double LifeV;
        [ProtoMember(8)]
        public double MaxLifeV;
        [ProtoMember(9)]
        public int PetTemplateID;
        [ProtoMember(10)]
        public int PetStage;
        [ProtoMember(11)]
        public string RoleName;
        [ProtoMember(12)]
        public int MonsterLevel;
        [ProtoMember(13)]
        public int PetDBID;
        [ProtoMember(14)]
        public int RoleSex;
        [ProtoMember(15)]
        public int petQuality;
        /// <summary>
        /// Level under tag 16 sits beside MonsterLevel under tag 12. Both are sent, each under its
        /// own tag.
        /// </summary>
        [ProtoMember(16)]
        public int Level;
        [ProtoMember(17)]
        public int PosX;
        [ProtoMember(18)]
        public int PosY;
        /// <summary>
        /// PetSkills and BufferDataList have no initializer, so when the sender has them empty they
        /// arrive as null.
        /// </summary>
        [ProtoMember(19)]
        public List<int> PetSkills;
        [ProtoMember(20)]
        public long BirthTicks;
        [ProtoMember(21)]
        public List<BufferData> BufferDataList;
        [ProtoMember(22)]
        public int TeamID;
    }
}
