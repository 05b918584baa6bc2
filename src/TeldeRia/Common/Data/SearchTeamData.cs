/*
 * Protobuf message that pairs a match type with the list of TeamData found for it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SearchTeamData
    {
        [ProtoMember(1)]
        public int MatchType;
        [ProtoMember(2)]
        public List<TeamData> TeamDataList;
    }
}
