/*
 * Converts packed 32-bit colours and NameColor values to Unity colours.
 */
using UnityEngine;

namespace TeldeRia.Common
{
    public static class NKColor
    {
        // 0xAARRGGBB
        public static Color ParseArgb(uint argb)
        {
            // Example: 0x80FF0000 gives r 255, g 0, b 0, a 128. Each byte cast keeps only the low
            // 8 bits of the shifted value.
            return new Color32((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24));
        }

        // 0xRRGGBBAA
        public static Color Uint2Color(uint rgba)
        {
            // Example: 0xFF000080 gives the same colour, red at alpha 128, read in RGBA order.
            return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
        }

        // The colour a role's name is drawn in for its NameColor value.
        public static Color BackNameColor(int nameColor)
        {
            // Any int that matches none of these cases, including undefined values, gives white.
            switch ((NameColor)nameColor)
            {
                case NameColor.Red: return Color.red;
                case NameColor.Gray: return Color.gray;
                case NameColor.Green: return Color.green;
                case NameColor.DarkGreen: return new Color(0f, 0.5f, 0f);
                case NameColor.Blue: return Color.blue;
                case NameColor.Purple: return new Color(0.5f, 0f, 0.5f);
                default: return Color.white;
            }
        }
    }
}
