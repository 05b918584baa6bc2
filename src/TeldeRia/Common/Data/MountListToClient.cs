/*
 * Wraps a MountData list. An empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MountListToClient
    {
        [ProtoMember(1)]
        public List<MountData> mountDataList;
    }
}
