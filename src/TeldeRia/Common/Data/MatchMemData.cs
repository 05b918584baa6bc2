/*
 * Holds one match member's occupation, sex, level and name as a protobuf-net message.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MatchMemData
    {
        /// <summary>
        /// Tag numbers identify fields on the wire, so changing them breaks existing serialized
        /// data.
        /// </summary>
        [ProtoMember(1)]
        public int Occupation;

        [ProtoMember(2)]
        public int Sex;

        [ProtoMember(3)]
        public int Level;

        [ProtoMember(4)]
        public string Name = string.Empty;
    }
}
