/*
 * Teleport set ids; FireWall, at 1, is the only member.
 */
namespace TeldeRia.Common.Enum
{
	public enum TeleportsSets
	{
		FireWall = 1
	}
}
