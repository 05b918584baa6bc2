/*
 * Holds a list of PalaeoidCamp entries, plus the type, doublenum and score ints.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidBattleFieldInfor
    {
        [ProtoMember(1)]
        public List<PalaeoidCamp> battleinfo;
        [ProtoMember(2)]
        public int type;
        [ProtoMember(3)]
        public int doublenum;
        [ProtoMember(4)]
        public int score;
    }
}
