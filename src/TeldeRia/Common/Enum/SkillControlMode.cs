/*
 * Skill input modes: kJoystick is 0 and kTouch is 1.
 */
namespace TeldeRia.Common.Enum
{
	public enum SkillControlMode
	{
		kJoystick,
		kTouch
	}
}
