/*
 * Describes one camp: its id, a player list that arrives as null when empty, an occupypoint count
 * and a win int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidCamp
    {
        [ProtoMember(1)]
        public int camp;
        [ProtoMember(2)]
        public List<PalaeoidPlayerInfor> player;
        [ProtoMember(3)]
        public int occupypoint;
        [ProtoMember(4)]
        public int win;
    }
}
