/*
 * Search sort options as the single-bit values 1, 2, 4 and 8.
 */
namespace TeldeRia.Common.Enum
{
	public enum SearchOrderTypes
	{
		OrderByMoney = 1,
		OrderByMoneyPerItem = 2,
		OrderBySuit = 4,
		OrderByNameAndColor = 8,
		Max = 8
	}
}
