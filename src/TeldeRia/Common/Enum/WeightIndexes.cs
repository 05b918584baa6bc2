/*
 * Weight slots 0 to 2, with Max = 3 counting them.
 */
namespace TeldeRia.Common.Enum
{
	public enum WeightIndexes
	{
		HandWeight = 0,
		BagWeight = 1,
		DressWeight = 2,
		Max = 3
	}
}
