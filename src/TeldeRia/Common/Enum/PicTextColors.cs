/*
 * Text colors 0 to 5, with Max = 6 counting the real colors.
 */
namespace TeldeRia.Common.Enum
{
	public enum PicTextColors
	{
		White = 0,
		Red = 1,
		Yellow = 2,
		Blue = 3,
		Green = 4,
		Purple = 5,
		Max = 6
	}
}
