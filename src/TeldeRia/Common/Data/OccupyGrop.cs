/*
 * Describes one occupation point: a key id, a camp, and float progress and speed values.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OccupyGrop
    {
        [ProtoMember(1)]
        public int keyID;
        [ProtoMember(2)]
        public int camp;
        [ProtoMember(3)]
        public float progressbarcurrent;
        [ProtoMember(4)]
        public float speed;
    }
}
