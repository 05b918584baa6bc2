/*
 * Protobuf record of one friend grouping: its id, its name and the FriendData entries in it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FriendGroupingData
    {
        [ProtoMember(1)]
        public int GroupingID;
        [ProtoMember(2)]
        public List<FriendData> friendDataList;
        [ProtoMember(3)]
        public string GroupingName;
    }
}
