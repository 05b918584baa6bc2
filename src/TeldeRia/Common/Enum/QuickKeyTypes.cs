/*
 * Two quick key kinds: MainQuickKey is 0 and OtherQuickKey is 1.
 */
namespace TeldeRia.Common.Enum
{
	public enum QuickKeyTypes
	{
		MainQuickKey,
		OtherQuickKey
	}
}
