/*
 * Protobuf record of one BaiTan log line: a goods id and count, a YinLiang amount and another
 * role's id.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BaiTanLogItemData
    {
        [ProtoMember(1)]
        public int GoodsID;
        [ProtoMember(2)]
        public int GoodsNum;
        [ProtoMember(3)]
        public int YinLiang;
        [ProtoMember(4)]
        public int OtherRoleID;
    }
}
