/*
 * Protobuf message of a gold amount held as a long, plus a list of CheckGoldData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShopGoldData
    {
        [ProtoMember(1)]
        public long OperateGold;
        [ProtoMember(2)]
        public List<CheckGoldData> CheckGold;
    }
}
