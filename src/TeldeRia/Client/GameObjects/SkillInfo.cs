using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// One skill a character has: its table row, whether it is running, and when its cooldown
    /// ends (local time in milliseconds).
    /// </summary>
    public class SkillInfo
    {
        public int SkillId;
        public int SkillLevel;
        public SkillLogicData ConfigData;
        public bool IsSkillActivated;
        public float m_CDEndTime;

        public SkillInfo(int skillId, int skillLevel)
        {
            SkillId = skillId;
            SkillLevel = skillLevel;
            ConfigData = DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_SKILL, skillId) as SkillLogicData;
        }

        public SkillCategory Category
        {
            get { return ConfigData != null ? ConfigData.CategoryType : SkillCategory.kNone; }
        }

        public int NextSkillId
        {
            get { return ConfigData != null ? ConfigData.NextSkillId : 0; }
        }

        /// <summary>True when the table lets this break type (a bit of BreakType) cut the skill.</summary>
        public bool CanBreak(int breakType)
        {
            return ConfigData != null && (ConfigData.BreakType & breakType) != 0;
        }

        /// <summary>Starts the cooldown (CD is in milliseconds) and returns when it ends.</summary>
        public float BeginCD(NKCharacterInfo owner)
        {
            m_CDEndTime = TimeManager.GetCorrectLocalTime() + (ConfigData != null ? ConfigData.CD : 0);
            return m_CDEndTime;
        }
    }
}
