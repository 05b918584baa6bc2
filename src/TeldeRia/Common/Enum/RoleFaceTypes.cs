/*
 * Role portrait slots: Leader is 0, Object 1 and Team 2.
 */
namespace TeldeRia.Common.Enum
{
	public enum RoleFaceTypes
	{
		Leader = 0,
		Object = 1,
		Team = 2
	}
}
