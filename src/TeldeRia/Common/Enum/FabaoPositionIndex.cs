/*
 * Eight positions with explicit values, from Qian at 31 through Dui at 38.
 */
namespace TeldeRia.Common.Enum
{
	public enum FabaoPositionIndex
	{
        Qian = 31,
        Kan = 32,
        Kun = 33,
        Li = 34,
        Xun = 35,
        Gen = 36,
        Zhen = 37,
        Dui = 38
	}
}
