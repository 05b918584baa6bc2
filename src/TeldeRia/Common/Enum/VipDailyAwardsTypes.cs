/*
 * A static class with a const int, so the value can be used as an int without an enum cast.
 */
namespace TeldeRia.Common.Enum
{
	public static class VipDailyAwardsTypes
	{
		public const int QuikeFixEquip = 4001;
	}
}
