/*
 * VIP kinds: NoVip is 0, and the others are 1, 3 and 6.
 */
namespace TeldeRia.Common.Enum
{
	public enum VIPTypes
	{
		NoVip = 0,
		Month = 1,
		Season = 3,
		HalfYear = 6
	}
}
