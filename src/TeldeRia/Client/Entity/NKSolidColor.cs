using UnityEngine;

namespace TeldeRia.Client.Entity
{
    /// <summary>
    /// A flat colour for a name plate, given as 0xAARRGGBB.
    /// </summary>
    public class NKSolidColor
    {
        public Color32 Color;

        public NKSolidColor(uint argb)
        {
            Color = new Color32((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24));
        }
    }
}
