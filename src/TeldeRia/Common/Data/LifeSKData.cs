/*
 * Names a life skill by id, together with its LifeSkillCategory and an int cost count.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LifeSKData
    {
        [ProtoMember(1)]
        public int lifeSkillID;
        [ProtoMember(2)]
        public LifeSkillCategory category;
        [ProtoMember(3)]
        public int costCount;
    }
}
