/*
 * Protobuf message of bulletin text with an integer message type.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BulletinMsgData
    {
        [ProtoMember(1)]
        public string BulletinText;
        [ProtoMember(2)]
        public int MsgType;
    }
}
