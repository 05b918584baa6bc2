/*
 * Carries a pack's open state, error code, id, map position and two tick counts as int fields.
 * Each field's tag number fixes its slot on the wire.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class GoodsPackListData
    {
        [ProtoMember(1)]
        public int OpenState;
        [ProtoMember(2)]
        public int RetError;
        [ProtoMember(3)]
        public int AutoID;
        [ProtoMember(4)]
        public int MapCode;
        [ProtoMember(5)]
        public int PosX;
        [ProtoMember(6)]
        public int PosY;
        [ProtoMember(7)]
        public int LeftTicks;
        [ProtoMember(8)]
        public int PackTicks;
    }
}
