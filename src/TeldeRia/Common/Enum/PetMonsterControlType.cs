/*
 * Pet monster control modes; values start at 1, so AttackMasterTarget is 2.
 */
namespace TeldeRia.Common.Enum
{
	public enum PetMonsterControlType
	{
		FreeAttack = 1,
		AttackMasterTarget
	}
}
