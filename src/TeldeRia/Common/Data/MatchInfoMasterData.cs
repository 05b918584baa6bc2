/*
 * Carries four int fields: a master sex, a prentice sex, a type and a time type.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MatchInfoMasterData
    {
        [ProtoMember(1)]
        public int masterSex;
        [ProtoMember(2)]
        public int prenticeSex;
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public int timeType;
    }
}
