/*
 * Robot sides: Friend is 0 and Enemy is 1.
 */
namespace TeldeRia.Common.Enum
{
	public enum RobotCamp
	{
		Friend = 0,
		Enemy = 1
	}
}
