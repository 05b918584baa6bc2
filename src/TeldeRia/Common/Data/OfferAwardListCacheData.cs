/*
 * Protobuf contract carrying an int field ret and a list of OfferAwardData entries.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OfferAwardListCacheData
    {
        [ProtoMember(1)] public int ret;
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        [ProtoMember(2)] public List<OfferAwardData> Data = new List<OfferAwardData>();
    }
}
