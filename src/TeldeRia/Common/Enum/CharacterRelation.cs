/*
 * Starting at -1 makes RELATION_ENEMY 0, so RELATION_NUMBERS is 4, the count of members 0 to 3.
 */
namespace TeldeRia.Common.Enum
{
	public enum CharacterRelation
	{
		RELATION_INVALID = -1,
		RELATION_ENEMY,
		RELATION_FRIEND,
		RELATION_OWNER,
		RELATION_FITSIGNSONS,
		RELATION_NUMBERS,
	}
}
