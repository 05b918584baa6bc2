/*
 * Fashion part ids: RoleShiZhuangPart_None is 0 and GamePayerRolePart_ChiBang is 1.
 */
namespace TeldeRia.Common.Enum
{
	public enum RoleShiZhuangPart_PartID
	{
		RoleShiZhuangPart_None = 0,
		GamePayerRolePart_ChiBang = 1
	}
}
