/*
 * Task skill kinds starting at 1: InductionSoul is 1, AbsorbNimbus 2 and RefiningSoul 3.
 */
namespace TeldeRia.Common.Enum
{
	public enum TaskSkillType
	{
		InductionSoul = 1,
		AbsorbNimbus,
		RefiningSoul
	}
}
