/*
 * Slim protobuf-net form of a red packet with no counts or taker list; RedPacketBase's constructor
 * copies all eight of these fields.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    #region 仅仅客服端使用
    [ProtoContract()]
    public class RedPacketBaseSimple
    {
        [ProtoMember(1)]
        public long dbID;
        [ProtoMember(2)]
        public int secondType;
        /// <summary>
        /// Defaults to 1, whereas RedPacketBase.state defaults to 0.
        /// </summary>
        [ProtoMember(3)]
        public int state = 1;
        [ProtoMember(4)]
        public int roleID;
        /// <summary>
        /// Tag numbers, not declaration order, identify fields on the wire, so 7 and 8 must stay as
        /// they are even though they appear before 5 and 6.
        /// </summary>
        [ProtoMember(7)]
        public int sumNum;
        [ProtoMember(8)]
        public int sycee;
        [ProtoMember(5)]
        public string roleName = string.Empty;
        [ProtoMember(6)]
        public string content = string.Empty;
    }
    #endregion
}
