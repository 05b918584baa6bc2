/*
 * Single-member enum holding the bag page size 100; cast it to int to use it.
 */
namespace TeldeRia.Common.Enum
{
	public enum RoleBagNumPerPage
	{
		PageNum = 100
	}
}
