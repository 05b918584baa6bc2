/*
 * Task window tabs numbered 0 to 5, with Max = 6 counting them.
 */
namespace TeldeRia.Common.Enum
{
	public enum TaskWindowTabTypes
	{
		MainTask,
		RiChangTask,
		ZhanMengTask,
		TaoFaTask,
		ShiTuTask,
		Banghui,
		Max
	}
}
