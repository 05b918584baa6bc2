/*
 * Describes one pack by its id, a long end tick value and its item list. An empty item list
 * arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LuckPackData
    {
        [ProtoMember(1)]
        public int PackID;
        [ProtoMember(2)]
        public long EndTicks;
        [ProtoMember(3)]
        public List<LuckPackItemData> LuckPackItemDataList;
    }
}
