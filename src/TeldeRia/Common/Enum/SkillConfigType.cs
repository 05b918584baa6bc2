/*
 * Skill config kinds numbered 0 to 3: skill, impact, effect and sound.
 */
namespace TeldeRia.Common.Enum
{
	public enum SkillConfigType
	{
		SCT_SKILL,
		SCT_IMPACT,
		SCT_EFFECT,
		SCT_SOUND
	}
}
