/*
 * Holds a list of OccupyGrop entries together with an int type.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PalaeoidOccupyState
    {
        [ProtoMember(1)]
        public List<OccupyGrop> occupyinfo;
        [ProtoMember(2)]
        public int type;
    }
}
