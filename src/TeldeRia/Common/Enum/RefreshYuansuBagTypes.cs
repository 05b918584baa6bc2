/*
 * Refresh targets; None is -1, so Bag, Body and Reset become 0, 1 and 2.
 */
namespace TeldeRia.Common.Enum
{
	public enum RefreshYuansuBagTypes
	{
		None = -1,
		Bag,
		Body,
		Reset
	}
}
