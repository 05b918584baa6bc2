/*
 * Teleport styles numbered 0 to 2 by position, starting with Defealt.
 */
namespace TeldeRia.Common.Enum
{
	public enum TeleSportType
	{
		Defealt,
		Roll,
		MapJump
	}
}
