using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// An NPC the server places on a map (positions in thousandths of a unit); SummonRoleID is the
    /// role that summoned it, 0 for none.
    /// </summary>
    [ProtoContract]
    public class NPCRole
    {
        [ProtoMember(1)]
        public int NpcID;

        [ProtoMember(2)]
        public int MapCode;

        [ProtoMember(3)]
        public int PosX;

        [ProtoMember(4)]
        public int PosY;

        [ProtoMember(5)]
        public int SummonRoleID;

        [ProtoMember(6)]
        public List<int> lineID = new List<int>();

        /// <summary>The NPC's row in the wealth boss table.</summary>
        [ProtoMember(7)]
        public int keyID;
    }
}
