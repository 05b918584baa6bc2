/*
 * Carries a single map code under tag 1.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class NewGoodsPackData
    {
        [ProtoMember(1)]
        public int mapCode;
    }
}
