/*
 * Computes the standard CRC-32 incrementally. The lookup table is built once per process. crc
 * holds the running register, which update folds bytes into. getValue returns the inverted
 * register without resetting it, so more updates can follow.
 */
namespace TeldeRia.Network.Tool
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320), fed in pieces: reset, update..., getValue.
    /// </summary>
    public class CRC32
    {
        private static readonly uint[] table = MakeTable();
        private uint crc = 0xFFFFFFFF;

        private static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                }
                t[n] = c;
            }
            return t;
        }

        public void reset()
        {
            crc = 0xFFFFFFFF;
        }

        public void update(byte[] data)
        {
            update(data, 0, data.Length);
        }

        public void update(byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
        }

        public uint getValue()
        {
            // Example: after reset and an update with the ASCII bytes of "123456789", getValue
            // gives 0xCBF43926, the standard check value.
            return crc ^ 0xFFFFFFFF;
        }
    }
}
