/*
 * Protobuf-net messages for role movement: a path-based move (SpriteMoveData), a direction-based
 * move (SpriteDictMoveData), the same move relayed to others with a cost
 * (SpriteNotifyOtherDictMoveData), and a move-end notice (SpriteMoveEndData). The two classes with
 * constructors pair a parameterless one, which protobuf-net uses by default when deserializing,
 * with one that sets every field in one call. Fields are matched on the wire by their ProtoMember
 * numbers, so names can change but numbers must not.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 玩家角色移动（坐标为千分之一世界单位，路径压缩为Base64）
    /// </summary>
    [ProtoContract]
    public class SpriteMoveData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mapCode;
        [ProtoMember(3)]
        public int action;
        [ProtoMember(4)]
        public int toX;
        [ProtoMember(5)]
        public int toY;
        [ProtoMember(6)]
        public int extAction;
        [ProtoMember(7)]
        public int fromX;
        [ProtoMember(8)]
        public int fromY;
        /// <summary>
        /// A 64-bit tick value whose unit isn't set in this type, so sender and receiver must read
        /// it the same way.
        /// </summary>
        [ProtoMember(9)]
        public long startMoveTicks;
        /// <summary>
        /// Nothing initializes pathString, so it is null unless set or passed in; the full
        /// constructor stores whatever it is given.
        /// </summary>
        [ProtoMember(10)]
        public string pathString;

        /// <summary>
        /// Leaves every field at its default (zeros and a null path).
        /// </summary>
        public SpriteMoveData()
        {
        }

        /// <summary>
        /// Parameters follow tag order 1 to 10, so the destination (toX, toY) comes before the
        /// origin (fromX, fromY); because all are int, swapped arguments still compile.
        /// </summary>
        public SpriteMoveData(int roleID, int mapCode, int action, int toX, int toY, int extAction, int fromX, int fromY, long startMoveTicks, string pathString)
        {
            this.roleID = roleID;
            this.mapCode = mapCode;
            this.action = action;
            this.toX = toX;
            this.toY = toY;
            this.extAction = extAction;
            this.fromX = fromX;
            this.fromY = fromY;
            this.startMoveTicks = startMoveTicks;
            this.pathString = pathString;
        }
    }

    /// <summary>
    /// 每响应一个KEY#改变后移动是不会检查按键状态的, 需要专门协议请求停止移动
    /// </summary>
    [ProtoContract]
    public class SpriteDictMoveData
    {
        /// <summary>
        /// 发送者ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// 地图编号
        /// </summary>
        [ProtoMember(2)]
        public int mapCode;

        /// <summary>
        /// 动作 -1角色停止移动, 0站姿,1行走,2跳,3技能动作
        /// </summary>
        [ProtoMember(3)]
        public int action;

        /// <summary>
        /// 角度
        /// </summary>
        [ProtoMember(4)]
        public int angle;

        /// <summary>
        /// 扩展动作
        /// </summary>
        [ProtoMember(5)]
        public int extAction;

        /// <summary>
        /// Unlike SpriteMoveData there is no destination or path here; only the start point, angle,
        /// action and start time are carried.
        /// </summary>
        [ProtoMember(6)]
        public int fromX;

        [ProtoMember(7)]
        public int fromY;

        /// <summary>
        /// 开始移动时间
        /// </summary>
        [ProtoMember(8)]
        public long startMoveTicks;
    }

    /// <summary>
    /// Uses the same fields and tags 1 to 8 as SpriteDictMoveData and adds moveCost as tag 9.
    /// </summary>
    [ProtoContract]
    public class SpriteNotifyOtherDictMoveData
    {
        /// <summary>
        /// 发送者ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// 地图编号
        /// </summary>
        [ProtoMember(2)]
        public int mapCode;

        /// <summary>
        /// 动作 -1角色停止移动, 0站姿,1行走,2跳,3技能动作
        /// </summary>
        [ProtoMember(3)]
        public int action;

        /// <summary>
        /// 角度
        /// </summary>
        [ProtoMember(4)]
        public int angle;

        /// <summary>
        /// 扩展动作
        /// </summary>
        [ProtoMember(5)]
        public int extAction;

        [ProtoMember(6)]
        public int fromX;

        [ProtoMember(7)]
        public int fromY;

        /// <summary>
        /// 开始移动时间
        /// </summary>
        [ProtoMember(8)]
        public long startMoveTicks;

        /// <summary>
        /// 消耗的绪气
        /// </summary>
        [ProtoMember(9)]
        public double moveCost;
    }

    /// <summary>
    /// 移动结束
    /// </summary>
    [ProtoContract]
    public class SpriteMoveEndData
    {
        /// <summary>
        /// 发送者ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// 地图编号
        /// </summary>
        [ProtoMember(2)]
        public int mapCode;

        /// <summary>
        /// The end point uses tags 3 and 4, whereas toX and toY in SpriteMoveData use 4 and 5, so
        /// the tag layouts of the two types differ.
        /// </summary>
        [ProtoMember(3)]
        public int toX;

        [ProtoMember(4)]
        public int toY;

        /// <summary>
        /// 方向
        /// </summary>
        [ProtoMember(5)]
        public int direction;

        /// <summary>
        /// Leaves every field at zero.
        /// </summary>
        public SpriteMoveEndData()
        {
        }

        /// <summary>
        /// Parameters follow tag order 1 to 5.
        /// </summary>
        public SpriteMoveEndData(int roleID, int mapCode, int toX, int toY, int direction)
        {
            this.roleID = roleID;
            this.mapCode = mapCode;
            this.toX = toX;
            this.toY = toY;
            this.direction = direction;
        }
    }
}
