// Stand-in for ZXing.Net's Unity binding: a barcode writer that draws the code as Color32 pixels, row after row.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter() { Renderer = new Color32Renderer(); }
    }

    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content) { return Render(matrix, format, content, null); }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            // Colours are fixed black and white here; ZXing.Net's renderer takes them from its
            // Foreground and Background properties.
            var pixels = new Color32[matrix.Width * matrix.Height];
            Color32 dark = new Color32(0, 0, 0, 255), light = new Color32(255, 255, 255, 255);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[y * matrix.Width + x] = matrix[x, y] ? dark : light;
            return pixels;
        }
    }
}
