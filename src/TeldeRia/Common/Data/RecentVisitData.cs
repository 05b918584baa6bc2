/*
 * Protobuf-net reply pairing a result code with a list of RecentVisitClientData entries; the list
 * starts empty, so it is non-null after construction.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RecentVisitData
    {
        [ProtoMember(1)]
        public int Ret;

        [ProtoMember(2)]
        public List<RecentVisitClientData> recentVisitClientDataList = new List<RecentVisitClientData>();
    }
}
