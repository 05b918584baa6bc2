/*
 * Query-by-name action codes, explicitly numbered 0 through 6 with no gaps.
 */
namespace TeldeRia.Common.Enum
{
	public enum QueryNameCodes
	{
		ViewAttrib = 0,
		TeamInvite = 1,
		TeamApply = 2,
		RequestExchg = 3,
		ViewStallGoods = 4,
		BanChat1Hour = 5,
		TakeOutLaoFang = 6
	}
}
