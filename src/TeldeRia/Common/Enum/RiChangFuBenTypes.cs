/*
 * Daily dungeon types with the explicit ids 500 and 501.
 */
namespace TeldeRia.Common.Enum
{
	public enum RiChangFuBenTypes
	{
		JingYanFuBen = 500,
		JinBiFuBen = 501
	}
}
