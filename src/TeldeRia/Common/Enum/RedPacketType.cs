/*
 * Red packet scopes; World is 1, so Society takes 2.
 */
namespace TeldeRia.Common.Enum
{
	public enum RedPacketType
	{
		World = 1,
		Society
	}
}
