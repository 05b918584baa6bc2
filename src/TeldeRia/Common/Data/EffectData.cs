/*
 * Protobuf contract for one placed decoration effect: its own ID, decoration ID, map position and
 * map code, start ticks, maximum life and alpha tick lengths, and the owning role ID.
 */
using ProtoBuf;
namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class EffectData
    {
        [ProtoMember(1)]
        public int AutoID = 0;
        [ProtoMember(2)]
        public int DecoID = 0;
        [ProtoMember(3)]
        public int PosX = 0;
        [ProtoMember(4)]
        public int PosY = 0;
        /// <summary>
        /// Unlike the other fields it starts at -1, not 0.
        /// </summary>
        [ProtoMember(5)]
        public int MapCode = -1; // DB之上使用到的数据
        [ProtoMember(6)]
        public long StartTicks = 0;
        [ProtoMember(7)]
        public int MaxLiveTicks = 0;
        [ProtoMember(8)]
        public int AlphaTicks = 0;
        [ProtoMember(9)]
        public int RoleID = 0;
    }
}
