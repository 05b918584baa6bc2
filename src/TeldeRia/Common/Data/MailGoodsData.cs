/*
 * Carries only a goods count, under tag 1.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MailGoodsData
    {
        [ProtoMember(1)]
        public int GCount;
    }
}
