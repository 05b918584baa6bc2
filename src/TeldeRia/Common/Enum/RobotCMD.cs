/*
 * Robot commands explicitly numbered 0 to 3, with Stop as 0.
 */
namespace TeldeRia.Common.Enum
{
	public enum RobotCMD
	{
		Stop = 0,
		Follow = 1,
		BattleMonster = 2,
		BattleClient = 3
	}
}
