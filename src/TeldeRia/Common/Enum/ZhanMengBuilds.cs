/*
 * ZhanMeng building ids, explicitly numbered 1 to 4.
 */
namespace TeldeRia.Common.Enum
{
	public enum ZhanMengBuilds
	{
		ZhanQi = 1,
		JiTan = 2,
		JunXie = 3,
		GuangHuan = 4
	}
}
