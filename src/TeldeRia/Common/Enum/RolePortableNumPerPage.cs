/*
 * Single-member enum holding the portable page size 120; cast it to int.
 */
namespace TeldeRia.Common.Enum
{
	public enum RolePortableNumPerPage
	{
		PageNum = 120
	}
}
