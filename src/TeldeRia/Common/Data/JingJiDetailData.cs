using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class JingJiDetailData
    {
        /// <summary>The role's own arena rank.</summary>
        [ProtoMember(1)]
        public int ranking;
        /// <summary>The challenges left today.</summary>
        [ProtoMember(2)]
        public int freeChallengeNum;
        /// <summary>The roles that may be challenged, with their ranks.</summary>
        [ProtoMember(3)]
        public List<ArenaRankData> beChallengerData;
    }
}
