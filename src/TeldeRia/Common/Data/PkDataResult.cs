/*
 * Protobuf-net contracts for PK results. PKResultData nests one PKResultState and two PKRobotInfo
 * values, robotData and myData, so both sides are described with the same shape. PKFinishData is a
 * flat record of role, PK ID, result and finish tick.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// PK结果数据
    /// </summary>
    [ProtoContract]
    public class PKResultState
    {
        /// <summary>
        /// DBID is a long, while the other IDs in these contracts are ints.
        /// </summary>
        [ProtoMember(1)]
        public long DBID;

        [ProtoMember(2)]
        public int PKID;

        [ProtoMember(3)]
        public int PKResult;

        [ProtoMember(4)]
        public int LeftTime;

        [ProtoMember(5)]
        public int PKNumMine;

        [ProtoMember(6)]
        public int PKNumTheir;

        /// <summary>
        /// Tick fields come as start/end pairs, one pair for the PK and one for RobotFresh. These
        /// contracts do not fix their units.
        /// </summary>
        [ProtoMember(7)]
        public long RobotFreshValueTick;

        [ProtoMember(8)]
        public long PKStartTick;

        [ProtoMember(9)]
        public long PKEndTick;

        [ProtoMember(10)]
        public long RobotFreshStartTick;

        [ProtoMember(11)]
        public long RobotFreshEndTick;

        /// <summary>
        /// result is separate from PKResult at tag 3; both are ints carried side by side.
        /// </summary>
        [ProtoMember(12)]
        public int result;

    }
    /// <summary>
    /// 机器人信息
    /// </summary>
    [ProtoContract]
    public class PKRobotInfo
    {
        [ProtoMember(1)]
        public string RoleName;

        [ProtoMember(2)]
        public int RoleSex;

        [ProtoMember(3)]
        public int Occupation;

        [ProtoMember(4)]
        public int BodyCode;
    }
    /// <summary>
    /// PK结束信息
    /// </summary>
    [ProtoContract]
    public class PKResultData
    {
        [ProtoMember(1)]
        public int roleId;

        [ProtoMember(2)]
        public PKResultState PKState;

        [ProtoMember(3)]
        public PKRobotInfo robotData;

        [ProtoMember(4)]
        public PKRobotInfo myData;
    }
    /// <summary>
    /// PK结束完成数据
    /// </summary>
    [ProtoContract]
    public class PKFinishData
    {
        [ProtoMember(1)]
        public int roleId;

        [ProtoMember(2)]
        public int PKId;

        [ProtoMember(3)]
        public int PKResult;

        [ProtoMember(4)]
        public long PKFinishTick;
    }
}
