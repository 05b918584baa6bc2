/*
 * Protobuf pair of one guild building's id and its level.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BangHuiBuildingItemData
    {
        [ProtoMember(1)]
        public int BuildingId;
        [ProtoMember(2)]
        public int BuildingLevel;
    }
}
