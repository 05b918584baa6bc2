/*
 * Carries nine fields in one request: two type ints, a role id, content text, send and sum counts,
 * a sycee amount, an item database id and a useGold int.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RedPacketSend
    {
        [ProtoMember(1)]
        public int mainTypes;
        [ProtoMember(2)]
        public int roleID;
        [ProtoMember(3)]
        public string content;
        [ProtoMember(4)]
        public int sendNum;
        [ProtoMember(5)]
        public int sycee;
        [ProtoMember(6)]
        public int sumNum;
        [ProtoMember(7)]
        public long itemDBID;
        [ProtoMember(8)]
        public int secondType;
        [ProtoMember(9)]
        public int useGold;
    }
}
