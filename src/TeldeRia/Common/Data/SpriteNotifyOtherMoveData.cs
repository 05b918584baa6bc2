/*
 * Protobuf message for a role's move on a map: target x and y and a move cost, all as floats.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SpriteNotifyOtherMoveData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mapCode;
        [ProtoMember(3)]
        public float toX;
        [ProtoMember(4)]
        public float toY;
        [ProtoMember(5)]
        public float moveCost;
    }
}
