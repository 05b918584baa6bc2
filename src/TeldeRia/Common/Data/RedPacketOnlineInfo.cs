/*
 * Three protobuf-net messages wrap RedPacketBase for a role and a mainTypes value: RedPacket
 * carries a list plus a sign flag, RedPacketSendResult adds a result code to one packet, and
 * RedPacketOnce carries a single packet.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RedPacket
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mainTypes;
        [ProtoMember(3)]
        public List<RedPacketBase> red = new List<RedPacketBase>();
        [ProtoMember(4)]
        public int sign = 0;//0不清除上一条红包
    }

    [ProtoContract()]
    public class RedPacketSendResult
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int result;
        [ProtoMember(3)]
        public int mainTypes;
        /// <summary>
        /// Preset to an empty RedPacketBase, so red is non-null even when never assigned.
        /// </summary>
        [ProtoMember(4)]
        public RedPacketBase red = new RedPacketBase();
    }

    [ProtoContract()]
    public class RedPacketOnce
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mainTypes;
        [ProtoMember(3)]
        public RedPacketBase red = new RedPacketBase();
    }
}
