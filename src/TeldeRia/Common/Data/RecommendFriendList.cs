/*
 * Holds a list of RecommendFriendData together with an int Index. An empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RecommendFriendList
    {
        [ProtoMember(1)]
        public List<RecommendFriendData> RecommendFriendDataList;
        [ProtoMember(2)]
        public int Index;
    }
}
