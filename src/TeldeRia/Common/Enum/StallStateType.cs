/*
 * Stall state codes: StallNull is 0, StallOnline 1 and StallOutline 2.
 */
namespace TeldeRia.Common.Enum
{
	public enum StallStateType
	{
		StallNull = 0,
		StallOnline = 1,
		StallOutline = 2
	}
}
