/*
 * Server-requested window kinds, numbered 0 to 2 by position.
 */
namespace TeldeRia.Common.Enum
{
	public enum ServerNotifyOpenWindowTypes
	{
		NpcDummy,
		MapPosRecord,
		CountDownWindow
	}
}
