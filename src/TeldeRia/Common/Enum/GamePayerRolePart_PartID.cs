/*
 * Role part IDs with implicit values: GamePayerRolePart_None is 0 and the other parts follow from
 * 1 to 9 in declaration order, so inserting a member renumbers all members after it.
 */
namespace TeldeRia.Common.Enum
{
	public enum GamePayerRolePart_PartID
	{
		GamePayerRolePart_None = 0,
		GamePayerRolePart_ShuXing,
		GamePayerRolePart_HuoBi,
		GamePayerRolePart_BeiBao,
        GamePayerRolePart_JiNeng,
        GamePayerRolePart_ChiBang,
        GamePayerRolePart_XingHun,
        GamePayerRolePart_ShiZhuang,
        GamePayerRolePart_ChuShou,               //初始状态
        GamePayerRolePart_JingLIngHuiShou         //精灵回收机制
	}
}
