using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ArenaRequestItem
    {
        /// <summary>The arena's ranking, first place first (the server fills it in its answer).</summary>
        [ProtoMember(1)]
        public List<ArenaRankData> rankList;
    }
}
