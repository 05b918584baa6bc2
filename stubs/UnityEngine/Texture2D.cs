// Stand-in for the Unity engine: a texture whose pixels are kept in memory; nothing is uploaded or drawn.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        Color32[] pixels;

        Texture2D() : this(2, 2) { }  // a blank placeholder for a texture that isn't there
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mip chain arguments are ignored and the pixels are always kept as
        /// Color32, whereas Unity creates the texture in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color32[])pixels.Clone(); return t; }
        void Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }
        /// <summary>
        /// An out-of-range coordinate is dropped here, and GetPixel below always clamps; Unity
        /// clamps or repeats both by the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
        public void Apply() { }
        /// <summary>
        /// The pixels and format are left as they are, while Unity converts the texture to a
        /// compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }
        // Nothing is drawn, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
        }

        // Places the textures side by side in rows (padding between them) and returns each one's place as a fraction of the atlas.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int w = Math.Min(maximumAtlasSize, Math.Max(1, textures.Sum(t => t.width + padding))), x = 0, y = 0, row = 0;
            var places = new (int x, int y)[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                var t = textures[i];
                if (x > 0 && x + t.width > w) { x = 0; y += row + padding; row = 0; }
                places[i] = (x, y);
                x += t.width + padding; row = Math.Max(row, t.height);
            }
            // The atlas height is never limited by maximumAtlasSize here; Unity shrinks the
            // textures when they do not fit.
            Resize(w, Math.Max(1, y + row));
            for (int i = 0; i < textures.Length; i++)
                for (int py = 0; py < textures[i].height; py++)
                    for (int px = 0; px < textures[i].width; px++) SetPixel(places[i].x + px, places[i].y + py, textures[i].pixels[py * textures[i].width + px]);
            return textures.Select((t, i) => new Rect((float)places[i].x / width, (float)places[i].y / height, (float)t.width / width, (float)t.height / height)).ToArray();
        }

        // An 8-bit RGBA PNG of the pixels.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++) { var c = pixels[y * width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            var len = new byte[4]; BigEndian(len, 0, data.Length); s.Write(len, 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
            var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c, 0, 4);
        }

        // Takes the image's size from a PNG or JPEG header; the pixels stay blank (no image decoder).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 137 && data[1] == 80) { Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]); return true; }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { Resize(data[i + 7] << 8 | data[i + 8], data[i + 5] << 8 | data[i + 6]); return true; }
            return false;
        }
    }
}
