/*
 * Weapon states numbered 0 to 6 by position, with K explicitly 0.
 */
namespace TeldeRia.Common.Enum
{
	public enum WeaponStates
	{
		K = 0,
		D,
		S,
		G,
		N,
		C,
		SD
	}
}
