/*
 * Protobuf record of one ranked activity entry: type code, own rank and score, the leader's score
 * and id, start, end and remaining time, a day id and an OpenServerAvatar.
 */
using TeldeRia.Common.Data;
namespace TeldeRia.Common.Data
{
    [ProtoBuf.ProtoContract]
    public class GlobalActivityData
    {
        [ProtoBuf.ProtoMember(1)]
        public int Code;//类型
        [ProtoBuf.ProtoMember(2)]
        public int ranking;//排名
        [ProtoBuf.ProtoMember(3)]
        public int paiHangVal;//分数
        [ProtoBuf.ProtoMember(4)]
        public int firstPaiHangVal;//排名第一的分数

        [ProtoBuf.ProtoMember(5)]
        public int firstRoleId;//排名第一的排行榜id
        [ProtoBuf.ProtoMember(6)]
        public long startTime;
        [ProtoBuf.ProtoMember(7)]
        public long endTime;
        [ProtoBuf.ProtoMember(8)]
        public long surplusTime;
        [ProtoBuf.ProtoMember(9)]
        public int dayId;
        [ProtoBuf.ProtoMember(10)]
        public OpenServerAvatar _OpenServerAvatar;
    }
}
