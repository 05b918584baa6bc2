/*
 * Builds a FriendData with DbID 11111, serializes it into an in-memory stream, and copies the
 * written bytes into an array.
 */
using System;
using System.IO;
using TeldeRia.Common.Data;

namespace ProtoBuf
{
    public class Program
    {
        public static void Main(string[] args)
        {
            try
            {
                byte[] data = null;
                FriendData t = new FriendData();
                t.DbID = 11111;
                using (MemoryStream ms = new MemoryStream())
                {
                    Serializer.Serialize(ms, t);
                    data = new byte[ms.Length];
                    // Serializing leaves the stream position at its end, so it is rewound before
                    // the bytes are read back.
                    ms.Position = 0;
                    ms.Read(data, 0, data.Length);
                }
            }
            catch(Exception ex)
            { 
            }
        }
    }
}
