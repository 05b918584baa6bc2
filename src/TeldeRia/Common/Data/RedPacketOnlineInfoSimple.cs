/*
 * Protobuf-net snapshots of a role's red packets split into world and society lists, in slim
 * RedPacketBaseSimple and full RedPacketBase forms, plus RedPacketUpdata, which pairs a mainType
 * with a list of long values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RedPacketOnlineInfoSimple
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public List<RedPacketBaseSimple> redWorld = new List<RedPacketBaseSimple>();
        [ProtoMember(3)]
        public List<RedPacketBaseSimple> redSociety = new List<RedPacketBaseSimple>();
    }

    [ProtoContract()]
    public class RedPacketOnlineInfo
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public List<RedPacketBase> redWorld = new List<RedPacketBase>();
        [ProtoMember(3)]
        public List<RedPacketBase> redSociety = new List<RedPacketBase>();
    }

    [ProtoContract()]
    public class RedPacketUpdata
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int mainType;
        /// <summary>
        /// Holds longs, the same type as RedPacketBase.dbID.
        /// </summary>
        [ProtoMember(3)]
        public List<long> redList = new List<long>();
    }
}
