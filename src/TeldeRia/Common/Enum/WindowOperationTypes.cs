/*
 * Window operations; CloseActivityWindow, at 0, is the only member.
 */
namespace TeldeRia.Common.Enum
{
	public enum WindowOperationTypes
	{
		CloseActivityWindow = 0
	}
}
