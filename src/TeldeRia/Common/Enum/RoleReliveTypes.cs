/*
 * Relive modes numbered 0 to 4 by position, then TimeWaitingAfterEnabled at 6, leaving 5 unused.
 */
namespace TeldeRia.Common.Enum
{
	public enum RoleReliveTypes
	{
		HomeOrHere,
		Home,
		TimeWaiting,
		TimeWaitingRandomAlive,
		TimeWaitingOrRelifeNow,
		TimeWaitingAfterEnabled = 6
	}
}
