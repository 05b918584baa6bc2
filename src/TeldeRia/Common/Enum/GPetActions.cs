/*
 * Pet actions are 0 to 2, so MaxAction at 3 equals the number of actions before it.
 */
namespace TeldeRia.Common.Enum
{
	public enum GPetActions
	{
		Stand = 0,
		Walk = 1,
		Idle = 2,
		MaxAction = 3,

	}
}
