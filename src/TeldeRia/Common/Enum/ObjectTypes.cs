/*
 * Object kinds with explicit values 0 to 5, ending with OT_NPC at 5.
 */
namespace TeldeRia.Common.Enum
{
	public enum ObjectTypes
	{
		OT_CLIENT = 0,
		OT_MONSTER = 1,
		OT_GOODSPACK = 2,
		OT_BIAOCHE = 3,
		OT_JUNQI = 4,
		OT_NPC = 5
	}
}
