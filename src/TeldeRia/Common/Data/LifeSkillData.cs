/*
 * Pairs a skill id with its level as two int fields.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LifeSkillData
    {
        [ProtoMember(1)]
        public int SkillId;
        [ProtoMember(2)]
        public int SkillLevel;
    }
}
