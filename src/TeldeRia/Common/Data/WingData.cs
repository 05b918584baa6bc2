/*
 * Protobuf message for one wing: forge level, star exp, wing id, a Using int and JinJieFailedNum.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class WingData
    {
        [ProtoMember(1)]
        public int ForgeLevel;
        [ProtoMember(2)]
        public int StarExp;
        [ProtoMember(3)]
        public int WingID;
        [ProtoMember(4)]
        public int Using;
        [ProtoMember(5)]
        public int JinJieFailedNum;
    }
}
