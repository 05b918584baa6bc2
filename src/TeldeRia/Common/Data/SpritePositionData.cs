/*
 * Protobuf message that places a role at integer coordinates on a map, with a tick count and a
 * type. protobuf-net uses the parameterless constructor to create the object before it fills the
 * fields.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 设置玩家的位置（坐标为千分之一世界单位）
    /// </summary>
    [ProtoContract]
    public class SpritePositionData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mapCode;
        /// <summary>
        /// Example: a value of 1500 here is 1.5 world units, at the scale given in the summary.
        /// </summary>
        [ProtoMember(3)]
        public int toX;
        [ProtoMember(4)]
        public int toY;
        [ProtoMember(5)]
        public long currentPosTicks;
        [ProtoMember(6)]
        public int type;

        public SpritePositionData()
        {
        }

        public SpritePositionData(int roleID, int mapCode, int toX, int toY, long currentPosTicks, int type)
        {
            this.roleID = roleID;
            this.mapCode = mapCode;
            this.toX = toX;
            this.toY = toY;
            this.currentPosTicks = currentPosTicks;
            this.type = type;
        }
    }
}
