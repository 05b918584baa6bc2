/*
 * Pairs a roleID with a list of ShopGoldSearchData results. A sender's empty list arrives as null,
 * because the list has no initializer.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class GoldSearchData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public List<ShopGoldSearchData> SearchList;
    }
}
