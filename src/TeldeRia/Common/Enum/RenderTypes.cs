/*
 * Render object kinds, with None as 0 and the others explicitly 1 to 8.
 */
namespace TeldeRia.Common.Enum
{
	public enum RenderTypes
	{
		None = 0,
		Sprite = 1,
		Decoration = 2,
		Magic = 3,
		GoodsPack = 4,
		Horse = 5,
		SimpleText = 6,
		Map = 7,
		Teleport = 8
	}
}
